/*
 * Spawns a fixed number of zombies one at a time, waiting deltaTime seconds between spawns, and
 * reports the event done once every zombie has been spawned and no child under this object is
 * alive. OnEventStart loads one prefab per listed type from Resources, then starts the spawn and
 * check coroutines by name. GenerateZombies sets isGeneratorAll after its last wait.
 * checkZombieAlive polls isKillAll each second until that flag, isStarted and a zero live count
 * all hold.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 计划事件：按间隔依次生成指定数量的僵尸。
/// 事件是否结束依赖于，是否有足够的僵尸刷新。
/// </summary>
public class ZombieGeneratorV2 : SZEvent {

    public int num;

    /// <summary>
    /// 随机位置范围。
    /// </summary>
    public Vector3 randomPositionRange;

    public bool randomDirection;

    private bool isStarted;

    private bool isGeneratorAll;

    /// <summary>
    /// Each type needs a prefab under Resources/Zombies named after the enum value, because the
    /// enum turns into its name when the path string is built.
    /// </summary>
    public Const.ZombieType[] zombieList;

    /// <summary>
    /// Filled in OnEventStart in the same order as zombieList, so an index drawn from zombieList's
    /// length picks the matching prefab.
    /// </summary>
    private GameObject[] zombieObjects;

    /// <summary>
    /// Seconds between spawns; e.g. num 5 and deltaTime 2 spawn at 0, 2, 4, 6 and 8 s, and
    /// isGeneratorAll is set at 10 s.
    /// </summary>
    public float deltaTime = 1;

    /// <summary>
    /// 僵尸生成协同
    /// </summary>
    /// <returns></returns>
    protected IEnumerator GenerateZombies() {
        Debug.Log("GenerateZombies");
        for (int i = 0; i < num; i++) {
            Quaternion rotation;
            if (randomDirection) {
                rotation = Random.rotation;
                Vector3 eulers = rotation.eulerAngles;
                rotation.eulerAngles = new Vector3(0, eulers.y, 0);
            } else {
                rotation = transform.rotation;
            }

            // Offsets run from 0 to each range value, so spawns fall in a box on the positive side
            // of the generator.
            Vector3 position = new Vector3(transform.position.x + Random.Range(0, randomPositionRange.x),
                                            transform.position.y + Random.Range(0, randomPositionRange.y),
                                            transform.position.z + Random.Range(0, randomPositionRange.z));


            int index = UnityEngine.Random.Range(0, zombieList.Length);
            GameObject zombieObject = zombieObjects[index];
            Transform zombie = (Instantiate(zombieObject.transform, position, rotation) as Transform);
            Debug.Log("Zombie:" + zombieObject.name);

            //为了便于使用UnityEditor查看
            zombie.gameObject.name = zombieObject.name;

            zombie.gameObject.SetActive(true);

            zombie.GetComponent<FSMZombieAI>().mission = mission;

            zombie.parent = this.transform;
            // The wait follows every spawn, the last included, so completion can only be seen
            // deltaTime after the final zombie appears.
            yield return new WaitForSeconds(deltaTime);
        }
        // Without this flag isKillAll could report success before the first spawn, while there are
        // still no children.
        isGeneratorAll = true;
    }

    protected override void OnEventStart() {
        base.OnEventStart();

        isStarted = true;
        
        isDone = false;
        
        isGeneratorAll = false;

        zombieObjects = new GameObject[zombieList.Length];
        for (int i = 0; i < zombieList.Length; i++) {

            // Prefabs are loaded each time the event starts, and spawning then reads only this
            // cached array.
            zombieObjects[i] = Resources.Load("Zombies/" + zombieList[i], typeof(GameObject)) as GameObject;
        }

        StartCoroutine("GenerateZombies");

        StartCoroutine("checkZombieAlive");
    }

    protected override void OnEventEnd() {
        base.OnEventEnd();
        Debug.Log("Zombie_Generator OnEventEnd");
    }

    /// <summary>
    /// 统计., 活跃僵尸的数量，返回僵尸数量。
    /// </summary>
    /// <returns></returns>
    public int aliveZombie() {
        int count = 0;
        for (int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            FSMZombieAI zombieAI = child.gameObject.GetComponent<FSMZombieAI>();

            if (zombieAI.isLive ) {
                count++;
            }
        }
        return count;
    }


    public bool isKillAll() {
        // There is no time limit here; the event ends on spawn completion plus zero live children.
        if (aliveZombie() <= 0 && isStarted && isGeneratorAll) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查僵死僵尸是否被杀死。
    /// </summary>
    /// <returns></returns>
    IEnumerator checkZombieAlive() {

        while (!isKillAll()) {
            yield return new WaitForSeconds(1);
        }
        // isDone is set before OnEventDone is raised.
        isDone = true;

        if (OnEventDone != null)
            OnEventDone(this);

        yield return null;
    }

}
