/*
 * Solver choices; Segregated is 0, Parallel 2, GCV 3, ParallelGCV 4.
 */
namespace SystemFrameworks.Enums
{
    public enum SolverEnum
    {
        Segregated,
        Parallel = 2, 
        GCV,
        ParallelGCV
    }
}
