/*
 * Scatters spawnCount random prefabs around the world origin as children of this object, rejecting
 * spots too near anything either generator has placed and, with falloff on, spots far from this
 * object. SpawnObjects runs placement as a coroutine that yields a frame per object and starts any
 * generator found on a spawned prefab; SpawnObjectsIter does the same placement as an iterator
 * that another script advances. Both record placed objects in the static spawnedList shared with
 * LocationLevelGeneration's distance checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LevelGeneration : MonoBehaviour
{
    public float threshold = 2; //not near prespawned objects
    public float centerTreshold = 3; //not near initial position
    /// <summary>
    /// Static, so every instance adds to and checks against the same list, and it survives scene
    /// reloads unless cleared.
    /// </summary>
    public static List<GameObject> spawnedList = new List<GameObject>();

    public GameObject[] objectsToSpawn;
    public GameObject shrine;

    /// <summary>
    /// Half-width of the square of candidate points, centred on the world origin rather than on
    /// this object.
    /// </summary>
    public float range;

    public int spawnCount;

    /// <summary>
    /// Changing toggle in the Inspector, either way, starts one generation run on the next Update.
    /// </summary>
    public bool toggle;
    private bool lastToggle;

    public bool falloff;
    public float falloffDistance;

    private Coroutine generation;
    public float progress;

    public UnityEvent onGenerationEnd;

    private void Update()
    {
        if (toggle != lastToggle) {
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
        Debug.Log("Spawn Objects for " + name);

        StartCoroutine(SpawnProcess());
    }

    //toto je funkce, ktera se vyhodnocuje v ramci jednotlivych framu, takze se nefreezne cely program (viz hra)
    private IEnumerator SpawnProcess() {
        int actuallySpawned = 0;

        // Each of the spawnCount slots gets up to 11 random tries; after the 11th rejection the
        // slot is left empty and the loop moves on.
        for (int i = 0; i < spawnCount; i++)
        {
            int iters = 0;
            bool placed = false;
            do {
                var position = GetRandomPosition();
                bool isOk = true;
                // isOk is threaded through the checks, and each check returns false at once when
                // an earlier one failed.
                isOk = CheckIsClose(position, isOk, spawnedList, threshold);
                isOk = CheckIsClose(position, isOk, LocationLevelGeneration.spawnedList, threshold);
                isOk = CheckIsFar(position, isOk);

                if (isOk)
                {
                    //Do spawn
                    int index = Random.Range(0, objectsToSpawn.Length);
                    GameObject spawnedHouse = Instantiate(objectsToSpawn[index], position, Quaternion.identity, this.transform);
                    spawnedList.Add(spawnedHouse);

                    // A spawned prefab carrying its own generator starts its own coroutine now, so
                    // its children are placed alongside this run's objects and into the same
                    // shared list.
                    LevelGeneration generator = spawnedHouse.GetComponent<LevelGeneration>();
                    if (generator != null)
                    {
                        generator.SpawnObjects();
                    }

                    placed = true;
                    actuallySpawned++;

                    // Progress is the share of slots done before this one; e.g. spawnCount 4 gives
                    // 0, 0.25, 0.5 and 0.75, then 1 at the end.
                    progress = (float)i / spawnCount;
                    yield return null;
                } else
                {
                    iters++;
                    if (iters > 10) //failsafe
                    {
                        placed = true;

                        progress = (float)i / spawnCount;
                        yield return null;
                    }
                }
            } while (!placed);
        }
        Debug.Log("Spawned Objects are " + actuallySpawned);
        progress = 1;
        onGenerationEnd.Invoke();
        yield return null;
    }

    /// <summary>
    /// Same placement without a coroutine or nested generators, allowing up to 101 tries per slot:
    /// each MoveNext fills or abandons one slot and yields true, and the call after the last slot
    /// logs the count and yields false, so spawnCount + 1 calls run it to the end.
    /// </summary>
    public IEnumerator<bool> SpawnObjectsIter()
    {
        Debug.Log("Spawn Objects for " + name);
        int actuallySpawned = 0;


        for (int i = 0; i < spawnCount; i++)
        {
            int iters = 0;
            bool placed = false;
            do
            {
                var position = GetRandomPosition();
                bool isOk = true;
                isOk = CheckIsClose(position, isOk, spawnedList, threshold);
                isOk = CheckIsClose(position, isOk, LocationLevelGeneration.spawnedList, threshold); //we need to check if there are no close spawned objects elsewhere
                isOk = CheckIsFar(position, isOk);

                if (isOk)
                {
                    //Do spawn
                    int index = Random.Range(0, objectsToSpawn.Length);
                    GameObject spawnedHouse = Instantiate(objectsToSpawn[index], position, Quaternion.identity, this.transform);

                    spawnedList.Add(spawnedHouse);


                    placed = true;
                    actuallySpawned++;

                } else { 
                    iters++;
                    if (iters > 100) { //failsafe
                        placed = true;
                    }
                }
            } while (!placed);

            yield return true;
        }
        Debug.Log("Spawned Objects are " + actuallySpawned);

        yield return false;
    }

    /// <summary>
    /// Keeps a spot with probability chance cubed, where chance falls linearly from 1 at this
    /// object's position to 0 at falloffDistance and stays 0 beyond; e.g. falloffDistance 10 and
    /// distance 5 give 0.5, so about 12.5% of such spots pass. With falloff off every spot passes.
    /// </summary>
    private bool CheckIsFar(Vector2 position, bool isOk) {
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
    /// Rejects a spot within thr of any listed object, or within centerTreshold of this object's
    /// position; the centre test runs inside the loop, so it applies only while the list has
    /// entries.
    /// </summary>
    private bool CheckIsClose(Vector2 position, bool isOk, List<GameObject> list, float thr) {
        if (!isOk) { return false; }

        foreach (var item in list)
        {
            float dist = Vector3.Distance(position, item.transform.position);
            float distFromCenter = Vector3.Distance(position, transform.position);
            if (dist < thr || distFromCenter < centerTreshold)
            {
                isOk = false;
            }
        }
        return isOk;
    }
}
