/// <summary>
/// The kind of reward an ad grants; AdManager keeps one, and no kind is read yet.
/// </summary>
public enum REWARD_TYPE
{
}
