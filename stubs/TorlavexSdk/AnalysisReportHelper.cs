// Stand-in for the maker's analytics SDK, which NuGet here does not serve: each event is written
// to Trace.
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace TorlaVex.AnalysisReport
{
    public static class AnalysisReportHelper
    {
        public static void Report_CustomEvent(string name, List<KeyValuePair<string, object>> values = null)
        {
            string details = values == null ? "" : " " + string.Join(", ", values.Select(v => v.Key + "=" + v.Value));
            Trace.WriteLine("event: " + name + details);
        }

        public static void Report_LoginPagePopup() { Report_CustomEvent("login_page_popup"); }

        public static void Report_LoginOutState() { Report_CustomEvent("login_out"); }

        public static void Report_OpenVipPage(string from)
        {
            Report_CustomEvent("open_vip_page", new List<KeyValuePair<string, object>> { new KeyValuePair<string, object>("from", from) });
        }
    }
}
