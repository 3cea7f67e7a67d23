namespace ServiceManager
{
    /// <summary>
    /// The game's own per-device values sent with BaseUserData; no key may repeat one of those.
    /// </summary>
    public class UserData
    {
        public static readonly DataField[] DataFields = { Settings.Local.IsUsingJoystick, Settings.Local.IsSoundOn };
    }
}
