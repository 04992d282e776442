// Stand-in for the Unity engine (Unity.Jobs.JobHandle), written for this project.
// Jobs run when they are scheduled, so every handle is already complete.
using Unity.Collections;

namespace Unity.Jobs
{
    public struct JobHandle
    {
        public void Complete() { }

        public bool IsCompleted => true;

        public static void ScheduleBatchedJobs() { }

        public static JobHandle CombineDependencies(JobHandle job0, JobHandle job1) => default;
        public static JobHandle CombineDependencies(JobHandle job0, JobHandle job1, JobHandle job2) => default;
        public static JobHandle CombineDependencies(NativeArray<JobHandle> jobs) => default;
    }
}
