/*
 * Contract for an updater: set ServerPath, then call Run.
 */
namespace RenviDor.AutoUpdate
{
    public interface IUpdate
    {
        string ServerPath { get; set; }
        void Run();
    }
}
