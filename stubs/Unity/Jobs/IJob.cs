// Stand-in for the Unity engine (Unity.Jobs job interfaces), written for this project.
namespace Unity.Jobs
{
    public interface IJob
    {
        void Execute();
    }

    public interface IJobParallelFor
    {
        void Execute(int index);
    }
}
