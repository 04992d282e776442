/*
 * Computes a pressure value for objects on a line from how close their neighbours are. Each
 * update, Sys first zeroes every LinePressure. Then, for each simulation group, it lists the
 * touching objects that have a LinePressure and adds to each object's pressure from the entry just
 * before it. Contributions from several groups add up.
 */
using Unity.Mathematics;

using UnityEngine;

public class LinePressure : AutoSystemData<LinePressure>
{
    public class Sys : UpdateSystem
    {
        struct Data
        {
            public LinePressure pressureComponent;
            public float position;
            public float influence;
        }
        static FastList<Data> tempData = new FastList<Data>(32);

        public override void OnUpdate()
        {
            ForEach<LinePressure>(pressure =>
            {
                pressure.pressure = 0;
            });

            ForEach<ObjectOnLineSimulationGroup>(obj =>
            {
                for (int index = 0; index < obj.touchingObjects.Count; index++)
                {
                    var touch = obj.touchingObjects[index];
                    var pressureComponent = touch.gameObject.GetComponent<LinePressure>();
                    if (pressureComponent)
                    {
                        tempData.Add(new Data()
                        {
                            influence = touch.influence,
                            position = touch.position,
                            pressureComponent = pressureComponent
                        });
                    }
                }

                // Only the later entry of each adjacent pair gains pressure; the first listed
                // object gets nothing from its group.
                for (int index = 1; index < tempData.Count; index++)
                {
                    var last = tempData[index];
                    var first = tempData[index - 1];

                    var distance = math.abs(first.position - last.position);

                    var fullPressureDistance = first.pressureComponent.fullPressureDistance + last.pressureComponent.fullPressureDistance;
                    // With the default distances, pressure ramps from 0 at 1.8 apart to full at
                    // 1.6 apart. At 1.7 apart the factor is 0.5, which is then scaled by the later
                    // object's influence.
                    var factor = Mathf.InverseLerp(first.pressureComponent.noPressureDistance + last.pressureComponent.noPressureDistance, fullPressureDistance, distance);
                    factor *= last.influence;
                    last.pressureComponent.pressure += factor;
                }

                // Empties the shared static list before the next group.
                tempData.ClearWithoutCleanup();
            });
        }
    }

    public float pressure;
    public float fullPressureDistance = 0.8f;
    public float noPressureDistance = 0.9f;
}
