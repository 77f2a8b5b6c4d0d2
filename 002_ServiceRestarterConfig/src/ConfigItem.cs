namespace ServiceRestarter.Config
{
    public class ConfigItem
    {
        /// <summary>
        /// The time of day to restart the services in ticks.
        /// </summary>
        public long RestartTimeTicks { get; set; }

        public bool RestartSql { get; set; } = true;

        public bool RestartApi { get; set; } = true;

        public ConfigItem()
        {
            // Only the time of day matters; the date is arbitrary, so 03:00 on any date gives the
            // 03:00 restart time.
            RestartTimeTicks = new System.DateTime(2000, 1, 1, 03, 00, 00).Ticks;
        }
    }
}
