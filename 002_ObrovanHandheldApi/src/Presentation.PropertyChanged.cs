using Obrovan.EPC.TDT;
using Obrovan.EPC.TDT.GS1;

namespace Obrovan.HandheldApi
{
  partial class Presentation
  {
    public void ActionRfidSetReadPower(int power)
    {
      readPower = power;
    }
  }
}
