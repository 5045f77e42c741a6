namespace SyteVik
{
  public enum Languages
  {
    English,
    German,
    French,
    Italian,
    Spanish,
    Portuguese,
    SpanishLatinAmerica,
    Turkish,
    Russian,
    Greek,
    Japanese,
    Chinese,
    Korean
  }
}
