namespace Obrovan.EPC.TDT
{
  /// <summary>
  /// Represents a definition for matching a prefix to TDT translation.
  /// </summary>
  public class PrefixMatch
  {
    /// <summary>
    /// Gets or sets the prefix matching.
    /// </summary>
    /// <value>The prefix.</value>
    public string Prefix { get;set;}

    /// <summary>
    /// Gets or sets the scheme data.
    /// </summary>
    /// <value>The scheme data.</value>
    public Scheme SchemeData {get;set;}

    /// <summary>
    /// Gets or sets the level data.
    /// </summary>
    /// <value>The level data.</value>
    public Level LevelData {get;set;}

    /// <summary>
    /// Initializes a new instance of the <see cref="PrefixMatch"/> class.
    /// </summary>
    /// <param name="prefix">The prefix.</param>
    /// <param name="scheme">The scheme.</param>
    /// <param name="level">The level.</param>
    public PrefixMatch(string prefix, Scheme scheme, Level level)
    {
      Prefix = prefix;
      SchemeData = scheme;
      LevelData = level;
    }
  }
}
