/// <summary>
/// Who speaks a tutorial dialog page: the portrait above the text (none, Hattie or Senmout).
/// </summary>
public enum DialogCharacter
{
	None = 0,
	Hattie = 1,
	Senmout = 2,
}
