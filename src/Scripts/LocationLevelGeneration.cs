/*
 * Generates the top level of the map in two phases. Phase one places exactly one instance of each
 * objectsToSpawn entry, in array order, at a random spot clear of both static lists, starts any
 * nested LocationLevelGeneration on it at once and collects its LevelGeneration as an iterator
 * instead of running it. Phase two advances all collected iterators together, one slot each per
 * frame, then raises onGenerationEnd. If a location cannot be placed, Reset removes the objects
 * spawned under this generator and starts again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LocationLevelGeneration : MonoBehaviour
{
    public float threshold = 2;
    public GameObject[] objectsToSpawn; //Lokace
    public float range;
    public static List<GameObject> spawnedList = new List<GameObject>();
    /// <summary>
    /// Objects already in the scene; they are added to the shared list at the start of each run, so
    /// new locations keep threshold away from them.
    /// </summary>
    public List<GameObject> prespawnedObjects;


    public bool toggle;
    private bool lastToggle;

    public bool falloff;
    public float falloffDistance;
    private Coroutine generation;
    private Coroutine generatorsGeneration;
    public float progress;

    public UnityEvent onGenerationEnd;

    private void Update()
    {
        if (toggle != lastToggle)
        {
            SpawnObjects();
            lastToggle = toggle;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(new Vector2(-range, -range), new Vector2(range, -range));
        Gizmos.DrawLine(new Vector2(-range, range), new Vector2(range, range));
        Gizmos.DrawLine(new Vector2(-range, -range), new Vector2(-range, range));
        Gizmos.DrawLine(new Vector2(range, -range), new Vector2(range, range));

        Gizmos.color = Color.greenYellow;
        if (falloff)
        {
            Gizmos.DrawWireSphere(transform.position, falloffDistance);
        }
    }
    private Vector2 GetRandomPosition()
    {
        float x = Random.Range(-range, range);
        float y = Random.Range(-range, range);
        return new Vector2(x, y);
    }

    public void SpawnObjects()
    {
        spawnedList.AddRange(prespawnedObjects);

        generation = StartCoroutine(SpawnProcess());
    }

    //toto je funkce, ktera se vyhodnocuje v ramci jednotlivych framu, takze se nefreezne cely program (viz hra)
    private IEnumerator SpawnProcess()
    {
        Debug.Log("Spawn Object Locations for " + name);

        //Spawn lokaci, ktere se vzdy budou nachazet ve scene
        int spawnObjectsCount = objectsToSpawn.Length;
        List<IEnumerator> generators = new List<IEnumerator>();

        // Unlike LevelGeneration, a location that fails 101 tries aborts the whole run instead of
        // being skipped, so a finished run has every location placed.
        for (int spawnIndex = 0; spawnIndex < spawnObjectsCount; spawnIndex++)
        {
            int iters = 0;
            bool placed = false;
            do
            {
                var position = GetRandomPosition();
                bool isOk = true;
                isOk = CheckIsClose(position, isOk, spawnedList, threshold);
                isOk = CheckIsClose(position, isOk, LevelGeneration.spawnedList, threshold);
                isOk = CheckIsFar(position, isOk);

                if (isOk)
                {
                    GameObject castle = SpawnCastle(spawnIndex, position);

                    SpawnShrine(castle); //Shrine nemusi byt vzdy

                    LevelGeneration generator = castle.GetComponent<LevelGeneration>();
                    if (generator != null) {
                        // The iterator is only created here; none of its objects exist until phase
                        // two calls MoveNext.
                        generators.Add(generator.SpawnObjectsIter());
                    }
                    
                    placed = true;

                    yield return null;
                }
                else
                {
                    iters++;
                    if (iters > 100) //failsafe
                    {
                        Debug.LogError("Unable to place all of the locations");
                        Reset();
                        yield break;
                    }
                    // Updated only on rejected tries; e.g. with 5 locations, index 2 reports 0.5.
                    progress = (float) spawnIndex / (spawnObjectsCount - 1);

                    yield return null;
                }
            } while (!placed);
        }
        StopCoroutine(generation);
        generatorsGeneration = StartCoroutine(PhaseTwoGeneration(generators));

        yield return null;
    }

    private IEnumerator PhaseTwoGeneration(List<IEnumerator> generators) {
        progress = 0;
        // 150 frames give each iterator 150 MoveNext calls, enough to finish a generator with
        // spawnCount up to 149, since finishing takes spawnCount + 1 calls; calls after it has
        // finished return false and do nothing.
        for (int i = 0; i < 150; i++) {
            foreach (var generator in generators) {
                generator.MoveNext();
            }
            // Reaches at most 149/150 here; onGenerationEnd marks completion.
            progress = (float)i / 150;
            yield return null;
        }

        Debug.Log("End Spawn Object Locations for " + name);
        onGenerationEnd.Invoke();
        yield return null;
        StopCoroutine(generatorsGeneration);
    }

    /// <summary>
    /// Destroys every listed object parented under this generator, except itself and prespawned
    /// objects, together with the entries in LevelGeneration's list that sit beneath them, then
    /// drops this generator's children from its own list and starts a fresh run.
    /// </summary>
    public void Reset()
    {
        foreach (var item in spawnedList)
        {
            if (item == gameObject || !item.transform.IsChildOf(transform) || prespawnedObjects.Contains(item))
                continue;
            // Houses are unlisted while their parent link is still intact, since Destroy only
            // takes effect at the end of the frame.
            LevelGeneration.spawnedList.RemoveAll(house => house.transform.IsChildOf(item.transform));
            Destroy(item);
        }
        // Prespawned children are dropped from the list too; the next SpawnObjects adds them back.
        spawnedList.RemoveAll(item => item != gameObject && item.transform.IsChildOf(transform));
        SpawnObjects();
    }

    private GameObject SpawnCastle(int spawnIndex, Vector2 position) {
        GameObject castle = Instantiate(objectsToSpawn[spawnIndex], position, Quaternion.identity, this.transform);

        spawnedList.Add(castle);
        return castle;
    }

    /// <summary>
    /// A location prefab with its own LocationLevelGeneration runs a full nested generation
    /// immediately, during phase one of this one.
    /// </summary>
    public void SpawnShrine(GameObject castle) {
        LocationLevelGeneration castleGenerator = castle.GetComponent<LocationLevelGeneration>();
        if (castleGenerator != null)
        {
            castleGenerator.SpawnObjects();
        }
    }

    private static void SpawnHouses(GameObject castle)
    {
        LevelGeneration generator = castle.GetComponent<LevelGeneration>();
        if (generator != null)
        {
            generator.SpawnObjects();
        }
    }

    /// <summary>
    /// Same cubed falloff test as in LevelGeneration, measured from this object's position.
    /// </summary>
    private bool CheckIsFar(Vector2 position, bool isOk)
    {
        if (!isOk) { return false; }

        float distFromCenter = Vector3.Distance(position, transform.position);
        float chance = Mathf.InverseLerp(falloffDistance, 0, distFromCenter);
        if (falloff && chance * chance * chance < Random.value)
        {
            isOk = false;
        }
        return isOk;
    }

    /// <summary>
    /// Only the distance threshold applies here; there is no centre exclusion as in
    /// LevelGeneration.
    /// </summary>
    private bool CheckIsClose(Vector2 position, bool isOk, List<GameObject> list, float thr)
    {
        if (!isOk) { return false; }

        foreach (var item in list)
        {
            float dist = Vector3.Distance(position, item.transform.position);
            if (dist < thr)
            {
                isOk = false;
            }
        }
        return isOk;
    }
}
