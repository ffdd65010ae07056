// Stand-in for the licence dongle library (EvbeRen.License). The real library asks a hardware key
// which editions and how many cores the licence grants. This stand-in has no key to ask: it always
// refuses, granting 0 cores, and nothing (setting, file, date or environment variable) raises it.
namespace EvbeRen.License
{
    public class Key
    {
        /// <summary>
        /// The number of cores the licence grants; always 0, since there is no licence key here.
        /// </summary>
        public int GetMaxCoreUsage()
        {
            return 0;
        }
    }
}
