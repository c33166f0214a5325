/// <summary>
/// Localizator's table keys: Russian, English, Chinese.
/// </summary>
public enum Language { RUS, ENG, CHG }
