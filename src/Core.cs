using System;
using System.Runtime.InteropServices;

namespace CustomCharting
{
    public class Core
    {
        // Direction of the last bar completed, for MedianRenkoCondition.
        private bool lastUp;

        [DllImport("user32")]
        private static extern bool PostMessage(int hWnd, int msg, int wParam, int lParam);

        public int InitializationStatus()
        {
            return 0;
        }

        public bool CoreIsReady()
        {
            return true;
        }

        // Bar times always rise.
        public uint UpdateTx32(uint lastTime, uint barTime)
        {
            return barTime > lastTime ? barTime : lastTime + 1;
        }

        public int ProcessHistoryBar4SymetricalRenkoMedian(double renkoSize, double retrace, ref double[] OLHCV, ref double[] pOLHCV, ref double[] mOLHCV, ref double[] cOLHCV, int newbar)
        {
            return ProcessRenkoMedian(false, renkoSize, retrace, OLHCV, pOLHCV, mOLHCV, cOLHCV, newbar);
        }

        public int ProcessHistoryBar4PreviousRenkoMedian(double renkoSize, double retrace, ref double[] OLHCV, ref double[] pOLHCV, ref double[] mOLHCV, ref double[] cOLHCV, int newbar)
        {
            return ProcessRenkoMedian(true, renkoSize, retrace, OLHCV, pOLHCV, mOLHCV, cOLHCV, newbar);
        }

        // Feeds the bar's prices to c; a completed bar goes to p, p to m. Returns the bars completed.
        private int ProcessRenkoMedian(bool previous, double size, double retrace, double[] b, double[] p, double[] m, double[] c, int newbar)
        {
            if (size <= 0 || retrace >= 1) return -1;
            bool rising = b[3] >= b[0];
            double[] prices = newbar != 0 ? new[] { b[0], rising ? b[1] : b[2], rising ? b[2] : b[1], b[3] } : new[] { b[3] };
            if (c[0] == 0) c[0] = c[1] = c[2] = prices[0];
            int done = 0;
            foreach (double x in prices)
            {
                while (true)
                {
                    // In the Previous variant a bar against p's direction opens at p's Open.
                    double upOpen = previous && p[3] < p[0] ? p[0] : c[0];
                    double downOpen = previous && p[3] > p[0] ? p[0] : c[0];
                    double open;
                    if (x >= upOpen + size) { open = upOpen; lastUp = true; }
                    else if (x <= downOpen - size) { open = downOpen; lastUp = false; }
                    else break;
                    double close = lastUp ? open + size : open - size;
                    Array.Copy(p, m, 5);
                    p[0] = open;
                    p[1] = Math.Min(c[1], Math.Min(open, close));
                    p[2] = Math.Max(c[2], Math.Max(open, close));
                    p[3] = close;
                    p[4] = c[4];
                    // The next bar opens retrace of the way back toward p's Open.
                    c[0] = c[1] = c[2] = close + (open - close) * retrace;
                    c[4] = 0;
                    done++;
                }
                c[1] = Math.Min(c[1], x);
                c[2] = Math.Max(c[2], x);
                c[3] = x;
            }
            c[4] += b[4];
            return done;
        }

        public int MedianRenkoCondition(int rb_return)
        {
            if (rb_return <= 0) return rb_return;
            return lastUp ? 1 : 2;
        }

        // Posts WM_COMMAND with the terminal's refresh command to the chart window.
        public int UpdateChart(Int32 hwnd)
        {
            return PostMessage(hwnd, 0x0111, 33324, 0) ? 1 : 0;
        }

        public bool MedianLicenseOK()
        {
            return LicenseServer.Validate("Median");
        }
    }
}
