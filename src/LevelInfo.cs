/// <summary>
/// A level that can describe itself as text.
/// </summary>
public interface LevelInfo
{
	string GetAsString();
}
