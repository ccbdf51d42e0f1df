using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts afresh on the engine stand-in, with the game's own database loaded.
public abstract class Fresh
{
    protected readonly achievementsDatabase database;

    protected Fresh()
    {
        Host.Reset("MainMenu");
        Scenes.NameLayers();
        database = Scenes.LoadDatabase();
    }

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
