using System;

namespace Obrovan.EPC.TDT
{
  /// <summary>
  /// Represents errors that occur during TDT translation.
  /// </summary>
  public class TDTTranslationException : Exception
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TDTTranslationException"/> class.
    /// </summary>
    public TDTTranslationException()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TDTTranslationException"/> class with a specified error message.
    /// </summary>
    /// <param name="message">The message for this exception.</param>
    public TDTTranslationException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TDTTranslationException"/> class with a specified error message and inner exception.
    /// </summary>
    /// <param name="message">The message for this exception.</param>
    /// <param name="innerException">The inner exception.</param>
    public TDTTranslationException(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }
}
