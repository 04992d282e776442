/*
 * Samples each fluid line's cells at the positions of the line's physics bodies and stores the
 * result on each body's Fluid1DCellAtPosition. Positions are copied into a temporary native array,
 * and a parallel job interpolates the cells. The main thread waits for the job, copies the results
 * back and frees both arrays.
 */
using Playables.Actions;
using Unity.Collections;
using Unity.Jobs;
using Unity.Mathematics;

public class GetFluidCellAtPosSystem : UpdateSystem
{
	private struct Job : IJobParallelFor
	{
		[ReadOnly]  public NativeArray<float2> lineFluidCells;
		[ReadOnly]  public NativeArray<float>  positions;
		[ReadOnly]  public NativeArray<float>  lengthsAlongLine;
		[WriteOnly] public NativeArray<float2> objectFluidCells;
		
		public void Execute(int index)
		{
			var                info = LineLengthUtils.GetSegmentInfoAtLength(lengthsAlongLine, positions[index]);
			// Indices are clamped to the last cell because the line has one more length entry than
			// cells.
			var id1              = math.min(lineFluidCells.Length - 1, info.id1);
			var id2              = math.min(lineFluidCells.Length - 1, info.id2);
			objectFluidCells[index] = math.lerp(lineFluidCells[id1], lineFluidCells[id2], math.saturate(info.lerp));
		}
	}

	public override void OnUpdate()
	{
		ForEach((Fluid1D fluid, LineLength lineLength, PhysicsBody1DGroup physicsWorld) =>
		{
			var pos = new NativeArray<float>(physicsWorld.objects.Count, Allocator.TempJob);
			for (int i = 0; i < physicsWorld.objects.Count; i++)
			{
				pos[i] = physicsWorld.objects[i].position;
			}
			var objectFluidCells = new NativeArray<float2>(physicsWorld.objects.Count, Allocator.TempJob);
			var job = new Job()
			{
				lineFluidCells  = fluid.cell,
				positions       = pos,
				lengthsAlongLine = lineLength.lengthsAlongLine,
				objectFluidCells = objectFluidCells
			};
			// Work runs in batches of 32 indices, and completing at once keeps the arrays valid
			// until they are disposed below.
			var jobHandle = job.Schedule(pos.Length, 32);
			jobHandle.Complete();
			for (int i = 0; i < physicsWorld.objects.Count; i++)
			{
				var cell = physicsWorld.objects[i].GetComponent<Fluid1DCellAtPosition>();
				cell.cell = objectFluidCells[i];
			}
			pos.Dispose();
			objectFluidCells.Dispose();
		});
	}
}
