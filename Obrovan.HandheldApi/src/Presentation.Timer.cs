/*
 * On each battery timer tick, requests the battery level unless the instance is disposed.
 */
namespace Obrovan.HandheldApi
{
  partial class Presentation
  {
    private void OnBatteryPercentageTimer(object stateInfo)
    {
      lock (presentationSync)
      {
        if (disposed == false)
        {
          ActionHandheldGetBatteryPercentage();
        }
      }
    }
  }
}
