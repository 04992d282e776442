/*
 * Tests object instantiators: a pool that fills, hands out and takes back inactive copies of a
 * prefab, a basic one that makes and destroys copies, the components that set either up, and
 * returning an object to whichever instantiator made it. Pooled counts init and return callbacks
 * and notes whether its object was active at init.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class InstantiatorTests : IDisposable
{
    /// <summary>The instantiator systems in 005's order: UpdateSystems.cs:24–25.</summary>
    class InstantiatorSystems : UpdateSystemGroup
    {
        public InstantiatorSystems()
        {
            AddSystem<InstantiatorComponent.Sys>();
            AddSystem<FillPool.Sys>();
        }
    }

    public class Pooled : MonoBehaviour, IPoolInitHandler, IPoolReturnHandler
    {
        public int inits, returns;
        public bool activeAtInit;
        public void InitFromPoolBeforeEnable() => (inits, activeAtInit) = (inits + 1, gameObject.activeSelf);
        public void ResetForPooling() => returns++;
    }

    readonly GameObject prefab;
    readonly Transform container, parent;
    public InstantiatorTests()
    {
        FrameLoop.Reset();
        prefab = Prefab(typeof(Pooled));
        container = new GameObject("container").transform;
        parent = new GameObject("parent").transform;
    }
    /// <summary>
    /// Tests switch the editor flag, so it is cleared afterwards.
    /// </summary>
    public void Dispose() => Application.isEditor = false;
    static GameObject Prefab(params Type[] components) => FrameLoop.MakePrefab(new GameObject("prefab", components));
    static void Update() => new SystemsPool().GetOrCreateSystem<InstantiatorSystems>().OnUpdate();
    /// <summary>
    /// A spawner with the given components added. Its InstantiatorComponent uses the shared prefab
    /// and names copies X.
    /// </summary>
    InstantiatorComponent Spawner(params Type[] kinds)
    {
        var spawner = new GameObject("spawner", kinds).AddComponent<InstantiatorComponent>();
        (spawner.prefab, spawner.objectName) = (prefab, "X");
        return spawner;
    }

    [Fact]
    public void PoolHandsOutAndTakesBackObjects()
    {
        var pool = new GameObjectPoolInstantiator { prefab = prefab, containerTransform = container, objectName = "X" };
        // Filling makes inactive copies numbered from 0 under the container. Create hands out the
        // last one, X 1, then positions, reparents and activates it after its init callback.
        pool.FillPool(2);
        Assert.Equal(new[] { ("X 0", false), ("X 1", false) }, Enumerable.Range(0, 2).Select(i => (container.GetChild(i).name, container.GetChild(i).gameObject.activeSelf)));
        var obj = pool.Create(parent, new Vector3(1, 2, 3), Quaternion.identity);
        var pooled = obj.GetComponent<Pooled>();
        Assert.Equal(("X 1", parent, new Vector3(1, 2, 3), true), (obj.name, obj.transform.parent, obj.transform.position, obj.activeSelf));
        Assert.Equal((1, false, 0), (pooled.inits, pooled.activeAtInit, pooled.returns)); // initialized before it is enabled
        Assert.Same(pool, obj.GetComponent<InstantiatorReference>().instantiator);
        // Destroy puts the object back inactive under the container, calls the return handler once
        // and leaves MaxInstanceCount at 2. The next Create gives the same object and inits it
        // again.
        pool.Destroy(obj);
        Assert.Equal((1, false, container, 2), (pooled.returns, obj.activeSelf, obj.transform.parent, pool.MaxInstanceCount));
        Assert.Same(obj, pool.Create(parent, Vector3.zero, Quaternion.identity));
        Assert.Equal(2, pooled.inits);
    }

    [Fact]
    public void AnEmptyPoolGrowsAndCleanupTakesEverythingBack()
    {
        var pool = new GameObjectPoolInstantiator { prefab = prefab, containerTransform = container, objectName = "X" };
        // An empty pool makes new copies on demand. Cleanup returns both, calling each return
        // handler once, and keeps them as the container's two children.
        var a = pool.Create(parent, Vector3.zero, Quaternion.identity);
        var b = pool.Create(parent, Vector3.zero, Quaternion.identity);
        Assert.Equal(("X 0", "X 1", 2), (a.name, b.name, pool.MaxInstanceCount));
        pool.Cleanup();
        Assert.Equal((false, false, 1, 2, 2), (a.activeSelf, b.activeSelf, a.GetComponent<Pooled>().returns, container.childCount, pool.MaxInstanceCount));
    }

    [Fact]
    public void WithoutAPrefabThePoolStaysEmpty()
    {
        var pool = new GameObjectPoolInstantiator { containerTransform = container };
        // Without a prefab, filling adds nothing and Create throws.
        pool.FillPool(3);
        Assert.Equal(0, pool.MaxInstanceCount);
        Assert.Throws<NullReferenceException>(() => pool.Create(parent, Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void BasicInstantiatorMakesNumberedCopies()
    {
        // Copies are named Instance n regardless of objectName. The reference component comes from
        // the prefab, so a copy has exactly one, pointed at this instantiator.
        var basic = new BasicInstantiator { prefab = Prefab(typeof(InstantiatorReference)) };
        var a = basic.Create(parent, new Vector3(1, 0, 0), Quaternion.identity);
        var b = basic.Create(parent, Vector3.zero, Quaternion.identity);
        Assert.Equal(("Instance 0", "Instance 1", parent, new Vector3(1, 0, 0), 2), (a.name, b.name, a.transform.parent, a.transform.position, basic.MaxInstanceCount));
        Assert.Same(basic, a.GetComponents<InstantiatorReference>().Single().instantiator); // the prefab's reference, pointed here
        // After a frame the destroyed copy compares equal to null. The name counter moves on to 2
        // while MaxInstanceCount stays 2.
        basic.Destroy(a);
        FrameLoop.Frame();
        Assert.True(a == null);
        Assert.Equal(("Instance 2", 2), (basic.Create(parent, Vector3.zero, Quaternion.identity).name, basic.MaxInstanceCount));
    }

    [Theory]
    [InlineData(false, 3)]
    [InlineData(true, 1)] // in the editor the editor's pool size
    public void ComponentsSetUpAPoolThatIsFilledOnce(bool editor, int size)
    {
        // Outside the editor the pool size is poolSize (3); in the editor it is poolSizeEditor
        // (1). Its copies become children of the spawner, and a second update keeps the same pool
        // and count.
        Application.isEditor = editor;
        var spawner = Spawner(typeof(FillPool)); // FillPool requires PoolInstantiatorComponent
        var fill = spawner.GetComponent<FillPool>();
        (fill.poolSize, fill.poolSizeEditor) = (3, 1);
        Update();
        var pool = spawner.GetComponent<PoolInstantiatorComponent>().poolInstantiator;
        Assert.Same(pool, spawner.instantiator);
        Assert.Equal((size, size, prefab), (pool.MaxInstanceCount, spawner.transform.childCount, pool.prefab));
        Update();
        Assert.Same(pool, spawner.instantiator);
        Assert.Equal(size, pool.MaxInstanceCount);
    }

    [Fact]
    public void WithBothComponentsTheBasicInstantiatorIsUsed()
    {
        // With both components present the basic instantiator is chosen, though a pool
        // instantiator is still created.
        var spawner = Spawner(typeof(PoolInstantiatorComponent), typeof(BasicInstantiatorComponent));
        Update();
        Assert.Same(spawner.GetComponent<BasicInstantiatorComponent>().basicInstantiator, spawner.instantiator);
        Assert.NotNull(spawner.GetComponent<PoolInstantiatorComponent>().poolInstantiator);
    }

    [Fact]
    public void ObjectsGoBackToTheInstantiatorThatMadeThem()
    {
        var pooled = Spawner(typeof(PoolInstantiatorComponent));
        var basic = Spawner(typeof(BasicInstantiatorComponent));
        Update();
        var a = pooled.Create(parent, new Vector3(1, 2, 0));
        var b = basic.Create(parent);
        Assert.Equal((new Vector3(1, 2, 0), Vector3.zero), (a.transform.position, b.transform.position));
        // The pooled object returns to its spawner's pool, inactive, with one return callback and
        // a cleared reference. The basic copy, destroyed through one of its components, is gone
        // after a frame.
        a.Destroy();
        InstantiatorUtils.Destroy(b.GetComponent<Pooled>());
        FrameLoop.Frame();
        Assert.Equal((false, pooled.transform, 1, true), (a.activeSelf, a.transform.parent, a.GetComponent<Pooled>().returns, b == null));
        Assert.Null(a.GetComponent<InstantiatorReference>().instantiator);
    }
}
