/*
 * Singleton localizer that parses a string id as a DashboardStringId name and returns
 * DashboardLocalizer's text for it; Enum.Parse throws for a name the enum lacks.
 */
using DevExpress.DashboardCommon.Localization;
using DevExpress.DashboardXpf;
using System;

namespace DevExpress.DashboardWpf
{
    public class WpfDashboardLocalizer : IDashboardLocalizer
    {
        public static WpfDashboardLocalizer Instance { get; private set; }

        WpfDashboardLocalizer()
        {
        }

        static WpfDashboardLocalizer() {
            Instance = new WpfDashboardLocalizer();
        }

        public string GetString(string id)
        {
            return DashboardLocalizer.GetString((DashboardStringId)Enum.Parse(typeof(DashboardStringId), id));
        }
    }
}
