// Does the terminal's part: feeds history bars from standard input, then refreshes the chart.
using System;
using System.Linq;
using SOLLEVAN;

// Reads one bar per standard-input line, a time followed by prices, feeds each to the median renko
// builder and prints the result with the p, m and c arrays. Arguments give the chart handle, brick
// size, retrace and variant.
CustomChartingEngine.InitializeEngine();
Console.WriteLine($"version {CustomChartingEngine.GetDLLVerA(0)} init {CustomChartingEngine.CheckInitDLL()} ready {CustomChartingEngine.CheckReadyStatus()} licence {CustomChartingEngine.MedianLicenseOK()}");
double size = double.Parse(args[1]), retrace = double.Parse(args[2]);
// Any fourth argument other than "previous" selects the Symmetrical variant. args[0] is read only
// at the end, by UpdateDW.
bool previous = args.Length > 3 && args[3] == "previous";
// These arrays persist across lines, so each call continues the bars left by earlier calls.
double[] p = new double[5], m = new double[5], c = new double[5];
uint time = 0;
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] f = line.Split(' ');
    // Skip(1) drops the leading time field.
    double[] bar = f.Skip(1).Select(double.Parse).ToArray();
    int r = previous
        ? CustomChartingEngine.ProcessHistoryBar4PreviousRenkoMedian(bar, 5, p, 5, m, 5, c, 5, size, retrace, 1)
        : CustomChartingEngine.ProcessHistoryBar4SymetricalRenkoMedian(bar, 5, p, 5, m, 5, c, 5, size, retrace, 1);
    // The time moves only when bars complete, so it stays 0 until the first one does.
    if (r > 0) time = CustomChartingEngine.UpdateT(time, uint.Parse(f[0]));
    Console.WriteLine($"{r} condition {CustomChartingEngine.MedianRenkoCondition(r)}{(r > 0 ? $" time {time}" : "")} p {string.Join(" ", p)} m {string.Join(" ", m)} c {string.Join(" ", c)}");
}
Console.WriteLine($"UpdateDW {CustomChartingEngine.UpdateDW(int.Parse(args[0]))}");
