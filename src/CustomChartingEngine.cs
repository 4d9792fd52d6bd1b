/*
 * Wraps one shared Core instance in static entry points whose parameters carry interop marshalling
 * attributes. InitializeEngine must run first: it sets up logging and creates the Core. Until that
 * succeeds, the static core field stays null, and every method except GetDLLVerA returns a fixed
 * value (-1, 0 or false) instead of calling into it.
 */
using System;
using CustomCharting;
using System.Runtime.InteropServices;
using System.Reflection;
using log4net;

namespace SOLLEVAN
{
    public class CustomChartingEngine
    {
        private static ILog log = null;
        private static string DLL_VER = "20141008.3";
        private static Core core = null;

        public static void InitializeEngine()
        {
            // The log file name is the assembly's product name plus ".txt". It is stored in the
            // log4net global context before the logger is fetched, so configuration that reads the
            // LogName property sees it.
            string myName = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute), false)).Product + ".txt";
            log4net.GlobalContext.Properties["LogName"] = myName;
            log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
            try
            {
                // The Core is created only once, and later calls reuse it. Logging is still set up
                // again on every call.
                if (core == null)
                {
                    core = new Core();
                }
            }
            catch (Exception e)
            {
                string[] nms = Assembly.GetCallingAssembly().ToString().Split(',');
                if (nms.Length >= 1) log.DebugFormat("{0} Init({1}): {2}", nms[0], DLL_VER, e);
                else log.Debug(e);
                return;
            }
        }

        /// <summary>
        /// The string is returned as a wide-character pointer. The ix argument is not used.
        /// </summary>
        [return: MarshalAs(UnmanagedType.LPWStr)]

        public static string GetDLLVerA(int ix)
        {
            return DLL_VER;
        }

        public static uint UpdateT(uint lastTime, uint barTime)
        {
            // Returns 0 when the engine is not initialized.
            if (core == null) return (0);
            return core.UpdateTx32(lastTime, barTime);
        }

        // this does not fail if no initialization, does not need it.

        public static int CheckInitDLL()
        {
            // -1 means there is no Core yet. Any other value comes from Core itself.
            if (core != null) return core.InitializationStatus();
            return -1;
        }

	    // returns true if core engine components are initialized and ready

	    public static bool CheckReadyStatus()
	    {
            // The null check short-circuits, so CoreIsReady is never called on a missing Core.
            return (core != null && core.CoreIsReady());
	    }

        public static int UpdateDW(Int32 hwnd)
        {
            if (core == null) return -1;
            return core.UpdateChart(hwnd);
        }

        /// <summary>
        /// Each array is marshalled with the size that follows it: s1, s2, s3 or s4 elements.
        /// </summary>
        public static int ProcessHistoryBar4SymetricalRenkoMedian([In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] double[] OLHCV, int s1,
                                                        [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] double[] pOLHCV, int s2,
                                                        [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] double[] mOLHCV, int s3,
                                                        [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] double[] cOLHCV, int s4, double renkoSize, double retrace, int newbar)
        {
            // SizeParamIndex gives the zero-based position of each array's count. The counts are
            // not forwarded to Core. With In, Out marshalling, element changes made by Core are
            // copied back to a native caller's buffers.
            if (core == null) return -1;
            return core.ProcessHistoryBar4SymetricalRenkoMedian(renkoSize, retrace, ref OLHCV, ref pOLHCV, ref mOLHCV, ref cOLHCV, newbar);
        }

        public static int ProcessHistoryBar4PreviousRenkoMedian([In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] double[] OLHCV, int s1,
                                                [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 3)] double[] pOLHCV, int s2,
                                                [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] double[] mOLHCV, int s3,
                                                [In, Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] double[] cOLHCV, int s4, double renkoSize, double retrace, int newbar)
        {
            if (core == null) return -1;
            // Same marshalling and sentinel as the symmetrical variant. Only the Core method
            // differs.
            return core.ProcessHistoryBar4PreviousRenkoMedian(renkoSize, retrace, ref OLHCV, ref pOLHCV, ref mOLHCV, ref cOLHCV, newbar);
        }

        public static int MedianRenkoCondition(int rb_return)
        {
            if (core == null)
                return (-1);
            return core.MedianRenkoCondition(rb_return);
        }

        public static bool MedianLicenseOK()
        {
            // Reports false whenever the engine has not been initialized.
            if (core == null)
                return (false);
            return core.MedianLicenseOK();
        }
    }
}
