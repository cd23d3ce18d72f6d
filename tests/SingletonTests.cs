/*
 * Exercises two singleton bases. With SingletonMono, an Instance can be made on first access,
 * survives a scene load, and a second live copy is merged into the first and then destroyed. With
 * ZENRARO.SingletonBehaviourBase, Instance is the component that woke most recently.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SingletonTests : EngineTest
{
    /// <summary>
    /// Counts its init and merge callbacks so the duplicate test can check that each runs once on
    /// the copy that survives.
    /// </summary>
    private class Counted : SingletonMono<Counted>
    {
        public int inits;
        public int merges;

        public override void OnSingletonInit()
        {
            inits++;
        }

        public override void MergeDoubleLoaded(ISingleton newInstance)
        {
            merges++;
        }
    }

    /// Used by one test alone: the stand-in's reset leaves its static instance as it was.
    private class MadeOnDemand : SingletonMono<MadeOnDemand>
    {
        public int inits;

        public override void OnSingletonInit()
        {
            inits++;
        }
    }

    private class LastAwoken : ZENRARO.SingletonBehaviourBase<LastAwoken>
    {
    }

    [Fact]
    public void InstanceIsMadeOnceAndOutlivesASceneChange()
    {
        SceneManager.AddScene("Next", () => { });
        UIRoot root = UIRoot.Instance;
        Assert.Same(root, UIRoot.Instance);
        // An instance made on access takes the type's name.
        Assert.Equal("UIRoot", root.name);

        SceneManager.LoadScene("Next");
        EngineLoop.Step(0.02f);
        Assert.Equal("Next", SceneManager.GetActiveScene().name);
        // A Unity object converts to false once destroyed, so true here means the root outlived
        // the scene load.
        Assert.True(root);
        Assert.Same(root, UIRoot.Instance);
    }

    [Fact]
    public void AnInstanceMadeOnDemandIsInitialisedOnce()
    {
        Assert.Equal(1, MadeOnDemand.Instance.inits);
    }

    [Fact]
    public void ASecondCopyIsMergedAndDestroyed()
    {
        Counted first = new GameObject("first").AddComponent<Counted>();
        Counted second = new GameObject("second").AddComponent<Counted>();
        EngineLoop.Step(0.02f);

        Assert.Same(first, Counted.Instance);
        Assert.Equal(1, first.inits);
        Assert.Equal(1, first.merges);
        // The second copy converts to false, so it was destroyed during the stepped frame while
        // the first stayed as Instance.
        Assert.False(second);
        Assert.True(first);
    }

    [Fact]
    public void BehaviourBaseInstanceIsTheLastAwoken()
    {
        // Instance is null before any component exists, so this base does not create one on
        // access.
        Assert.Null(LastAwoken.Instance);
        new GameObject("a").AddComponent<LastAwoken>();
        LastAwoken b = new GameObject("b").AddComponent<LastAwoken>();
        Assert.Same(b, LastAwoken.Instance);
    }
}
