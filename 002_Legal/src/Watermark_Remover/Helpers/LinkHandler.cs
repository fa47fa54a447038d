/*
 * Opens a URL or file through the shell and returns whether the start call succeeded, turning any
 * exception into false instead of letting it escape.
 */
using System;
using System.Diagnostics;

namespace Watermark_Remover.Helpers
{
    public class LinkHandler
    {
        public static bool Link(string url)
        {
            try
            {
                Process.Start(url);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
