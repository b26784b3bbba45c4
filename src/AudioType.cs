/// <summary>
/// Every sound the game plays; a value indexes AudioManager.m_allSounds, None at 0.
/// </summary>
public enum AudioType
{
    None,
    Collect,
    Music,
    Background,
}
