/*
 * Forwards feature-usage events to the client's analytics monitor, and each method adds the
 * current scope from PerformanceAnalytics.GetPerformanceScope(). Every method looks the monitor up
 * again through GlobalVars.Client. The null-conditional chain and the GetEnabled() == true test
 * turn a call into a silent no-op when there is no client, no client API or no monitor, or when
 * analytics is switched off. Nothing is kept between calls.
 */
using DXP;
using EDP;
using System;

namespace VaultExplorer.Common.Services
{
    public static class AnalyticsMonitorService
    {
        public static void TrackFeatureValueAnalytic(string featureValue, long value)
        {
            IAnalyticsMonitor analyticsMonitor =
                GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor();
            if (analyticsMonitor?.GetEnabled() == true)
            {
                // Convert.ToInt32 throws OverflowException for values outside the Int32 range, so
                // 3,000,000,000 raises instead of being clipped, while values up to 2,147,483,647
                // pass unchanged.
                analyticsMonitor?.TrackFeatureValue(PerformanceAnalytics.GetPerformanceScope(), featureValue, Convert.ToInt32(value));
            }
        }

        public static void TrackFeatureAnalytic(string featureValue)
        {
            IAnalyticsMonitor analyticsMonitor =
                GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor();
            if (analyticsMonitor?.GetEnabled() == true)
            {
                analyticsMonitor?.TrackFeature(PerformanceAnalytics.GetPerformanceScope(), featureValue);
            }
        }

        public static void TrackFeatureStartAnalytic(string featureValue)
        {
            IAnalyticsMonitor analyticsMonitor =
                GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor();
            if (analyticsMonitor?.GetEnabled() == true)
            {
                analyticsMonitor?.TrackFeatureStart(PerformanceAnalytics.GetPerformanceScope(), featureValue);
            }
        }

        public static void TrackFeatureStopAnalytic(string featureValue)
        {
            IAnalyticsMonitor analyticsMonitor =
                GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor();
            if (analyticsMonitor?.GetEnabled() == true)
            {
                analyticsMonitor?.TrackFeatureStop(PerformanceAnalytics.GetPerformanceScope(), featureValue);
            }
        }

        public static void TrackFeatureCancelAnalytic(string featureValue)
        {
            IAnalyticsMonitor analyticsMonitor =
                GlobalVars.Client?.GetClientAPI()?.GetAnalyticsMonitor();
            if (analyticsMonitor?.GetEnabled() == true)
            {
                analyticsMonitor?.TrackFeatureCancel(PerformanceAnalytics.GetPerformanceScope(), featureValue);
            }
        }
    }
}
