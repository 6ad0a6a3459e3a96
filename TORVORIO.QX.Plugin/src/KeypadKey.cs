namespace TORVORIO.QX.Plugin
{
  /// <summary>
  /// A keypad button: 0 is the red (buzzer) button, 1..7 the answer buttons A..G, the numbering of
  /// BuzzerHAL.ButtonStates.AsInt.
  /// </summary>
  public class KeypadKey
  {
    private const string Letters = "RABCDEFG";
    private readonly int _value;

    private KeypadKey(int value)
    {
      _value = value;
    }

    public static KeypadKey FromInt(int value)
    {
      return new KeypadKey(value);
    }

    public int AsInt()
    {
      return _value;
    }

    /// <summary>"R" for red, "A".."G" for the answer buttons.</summary>
    public string AsString()
    {
      return _value >= 0 && _value < Letters.Length ? Letters[_value].ToString() : string.Empty;
    }

    public bool Red
    {
      get { return _value == 0; }
    }
  }
}
