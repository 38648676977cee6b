/// <summary>
/// How SaloonBenchmark turns its samples into one frame rate: ACCUMULATION averages the per-frame
/// rates, AVERAGE divides the frame count by the time taken.
/// </summary>
public enum FpsAlgorithms
{
	ACCUMULATION,
	AVERAGE
}
