/// <summary>
/// Each update, turns every enabled BillboardRotation object to the first game camera's rotation,
/// so all of them face the way the camera looks. The transform is cached on enable. The shared
/// rotation is computed once per update rather than once per object.
/// </summary>
public class BillboardRotation : AutoSystemData<BillboardRotation>
{
    private UnityEngine.Transform cachedTransform;

    public class ReactiveSys : ReactiveEnableSystem<BillboardRotation>
    {
        protected override void OnEnable(BillboardRotation obj)
        {
            obj.cachedTransform = obj.transform;
        }
    }

    public class Sys : UpdateSystem
    {
        private static UnityEngine.Quaternion cameraRotation = UnityEngine.Quaternion.LookRotation(UnityEngine.Vector3.forward, UnityEngine.Vector3.up);

        public override void OnUpdate()
        {
            var cameraGroup = FirstInstance<CameraGroup>.Object;
            // Without a camera, the objects keep their last rotation.
            if (!cameraGroup || !cameraGroup.firstCameraObject)
            {
                return;
            }

            var camTransform = cameraGroup.firstCameraObject.GetComponent<GameCameraManager>().cam.transform;
            cameraRotation = UnityEngine.Quaternion.LookRotation(camTransform.forward, camTransform.up);

            ForEach((BillboardRotation obj) =>
            {
                obj.cachedTransform.rotation = cameraRotation;
            });
        }
    }
}
