/*
 * Gives each child of groupObject that still has voiceId -1 an id equal to its position among the
 * children. Children are ordered along this object's Direction2D when it has one and by transform
 * order otherwise. The static buffers are shared by all instances and are refilled for each
 * instance in turn.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class SetMissingVoices : AutoSystemData<SetMissingVoices>
{
    public GameObject groupObject;
    
    public class Sys : UpdateSystem
    {
        private static List<GameObject> children=new List<GameObject>();
        private static CompareAlongDirection comparer = new CompareAlongDirection();

        public override void OnUpdate()
        {
            ForEach<SetMissingVoices>(obj =>
            {
                ComponentUtils.GetChildren(obj.groupObject, children);
                var backgroundDir = obj.gameObject.GetComponent<Direction2D>();
                
                if (backgroundDir)
                {
                    comparer.direction = backgroundDir.direction;
                    children.Sort(comparer);
                }

                for (int i = 0; i < children.Count; i++)
                {
                    var talkingObject = children[i].GetComponent<TalkingObject>();
                    // Ids that are already set are kept and not compared, so children with -1, 0
                    // and -1 end up with 0, 0 and 2. Every child must carry a TalkingObject.
                    if (talkingObject.voiceId==-1)
                    {
                        talkingObject.voiceId = i;
                    }
                }
            });
        }
    }
}
