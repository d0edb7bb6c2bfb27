using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one scene per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the host on a clean saved store.
public abstract class HostTest
{
    protected Host host;

    protected HostTest()
    {
        PlayerPrefs.DeleteAll();
        host = new Host();
    }

    protected static Enemy[] enemies()
    {
        return GameObject.FindGameObjectsWithTag("Enemy").Select(g => g.GetComponent<Enemy>()).ToArray();
    }
}
