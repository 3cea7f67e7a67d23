namespace ServiceManager
{
    /// <summary>
    /// The game's own settings: remote ones that a settings sync overwrites, and local ones that
    /// only the player changes.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The game has no remote settings of its own beyond BaseSettings and the ad settings.
        /// </summary>
        public static DataField[] GameSettingFields = { };

        public class Local
        {
            public static DataField IsUsingJoystick = new DataField("is_using_joystick", false);
            public static DataField IsSoundOn = new DataField("is_sound_on", true);
        }
    }
}
