/*
 * Translates between fixed English event and setting texts and the resource keys used for them, in
 * both directions. GetString maps a text to its key and GetStringId maps a key back to its text.
 * Both match exact, case-sensitive strings and return an empty string for anything unknown, null
 * included. The two maps are not exact inverses, because GetStringId also accepts
 * "event_log_export_configfile", which GetString never returns.
 */
using log4net;

namespace Jalrovik.CounterTool.Controller
{
    /// <summary>
    /// Stateless, so both methods can be called from any thread.
    /// </summary>
    public static class StringController
    {
        /// <summary>
        /// For example, "Weekly" gives "value_sending_interval_weekly" and "weekly" gives "". The
        /// result is a key and not localized text, so it still has to be looked up in a resource
        /// manager.
        /// </summary>
        public static string GetString(string stringValue)
        {
            switch (stringValue)
            {
                case "Failed":
                    return "event_log_error_result";
                case "Success":
                    return "event_log_success_result";
                case "Export":
                    return "event_log_export";
                case "Update settings":
                    return "event_log_update_settings";
                case "Automatic send":
                    return "event_log_automatic_send";
                case "Manual send":
                    return "event_log_manual_send";
                case "Import":
                    return "event_log_import";
                case "Generate configuration file":
                    // This text maps to a button key rather than an event_log key.
                    return "btn_generate_config_file";
                case "Export data":
                    return "event_log_export_data";
                case "Upload configuration file":
                    return "event_log_import_configfile";
                case "Server settings":
                    return "tabPage_Server_Settings";
                case "Sending settings":
                    return "lbl_sendingSettings";
                case "Daily":
                    return "value_sending_interval_daily";
                case "Weekly":
                    return "value_sending_interval_weekly";
                case "Monthly":
                    return "value_sending_interval_monthly";
                case "Monday":
                    return "value_weekday_mon";
                case "Tuesday":
                    return "value_weekday_tues";
                case "Wednesday":
                    return "value_weekday_wed";
                case "Thursday":
                    return "value_weekday_thurs";
                case "Friday":
                    return "value_weekday_fri";
                case "Saturday":
                    return "value_weekday_sat";
                case "Sunday":
                    return "value_weekday_sun";
                default:
                    // Callers get an empty string rather than null for unmapped input.
                    return "";
            }

        }

        /// <summary>
        /// Reverse lookup: for example, "value_weekday_thurs" gives "Thursday".
        /// </summary>
        public static string GetStringId(string stringValue)
        {
            switch (stringValue)
            {
                case "event_log_error_result":
                    return "Failed";
                case "event_log_success_result":
                    return "Success";
                case "event_log_export":
                    return "Export";
                case "event_log_update_settings":
                    return "Update settings";
                case "event_log_automatic_send":
                    return "Automatic send";
                case "event_log_manual_send":
                    return "Manual send";
                case "event_log_import":
                    return "Import";
                case "btn_generate_config_file":
                    return "Generate configuration file";
                case "event_log_export_data":
                    return "Export data";
                case "event_log_import_configfile":
                    return "Upload configuration file";
                // Two different keys come back as "Generate configuration file", so a
                // text-to-key-to-text round trip can end on the other key.
                case "event_log_export_configfile":
                    return "Generate configuration file";
                case "tabPage_Server_Settings":
                    return "Server settings";
                case "lbl_sendingSettings":
                    return "Sending settings";
                case "value_sending_interval_daily":
                    return "Daily";
                case "value_sending_interval_weekly":
                    return "Weekly";
                case "value_sending_interval_monthly":
                    return "Monthly";
                case "value_weekday_mon":
                    return "Monday";
                case "value_weekday_tues":
                    return "Tuesday";
                case "value_weekday_wed":
                    return "Wednesday";
                case "value_weekday_thurs":
                    return "Thursday";
                case "value_weekday_fri":
                    return "Friday";
                case "value_weekday_sat":
                    return "Saturday";
                case "value_weekday_sun":
                    return "Sunday";
                default:
                    // An unknown key gives an empty string, the same as in GetString.
                    return "";
            }
        }
    }
}
