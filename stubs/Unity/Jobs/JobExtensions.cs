// Stand-in for the Unity engine (Unity.Jobs scheduling), written for this project.
// A job runs on the calling thread when it is scheduled or run; afterwards the fields marked
// [DeallocateOnJobCompletion] are disposed.
using System;
using System.Collections.Generic;
using System.Reflection;
using Unity.Collections;

namespace Unity.Jobs
{
    static class JobRunner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_DeallocateFields = new Dictionary<Type, FieldInfo[]>();

        internal static void Deallocate(object job)
        {
            var type = job.GetType();
            FieldInfo[] fields;
            lock (s_DeallocateFields)
            {
                if (!s_DeallocateFields.TryGetValue(type, out fields))
                {
                    var list = new List<FieldInfo>();
                    foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        if (f.IsDefined(typeof(DeallocateOnJobCompletionAttribute), false)) list.Add(f);
                    fields = list.ToArray();
                    s_DeallocateFields[type] = fields;
                }
            }
            foreach (var f in fields)
                if (f.GetValue(job) is IDisposable disposable) disposable.Dispose();
        }
    }

    public static class IJobExtensions
    {
        /// <summary>
        /// dependsOn is ignored here, whereas Unity would wait for that dependency before running
        /// the job.
        /// </summary>
        public static JobHandle Schedule<T>(this T jobData, JobHandle dependsOn = default) where T : struct, IJob
        {
            Run(jobData);
            return default;
        }

        public static void Run<T>(this T jobData) where T : struct, IJob
        {
            jobData.Execute();
            JobRunner.Deallocate(jobData);
        }
    }

    public static class IJobParallelForExtensions
    {
        /// <summary>
        /// innerloopBatchCount is ignored and the indexes run in order, whereas Unity spreads
        /// batches over worker threads.
        /// </summary>
        public static JobHandle Schedule<T>(this T jobData, int arrayLength, int innerloopBatchCount, JobHandle dependsOn = default)
            where T : struct, IJobParallelFor
        {
            Run(jobData, arrayLength);
            return default;
        }

        public static void Run<T>(this T jobData, int arrayLength) where T : struct, IJobParallelFor
        {
            for (int i = 0; i < arrayLength; i++) jobData.Execute(i);
            JobRunner.Deallocate(jobData);
        }
    }
}
