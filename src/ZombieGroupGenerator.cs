/*
 * Spawns a whole group of zombies at once inside a disk around this object. It wires each zombie
 * to ask the group for wander destinations and to report when it stops being free. Ticking active
 * makes Update fire the event once. When one zombie leaves its free state, OnGetIntoNotFreeState
 * picks up to two nearby free zombies and, after a short delay, sets their freeRate to 0.
 * checkZombieAlive polls isKillAll each second, which counts live children of this transform
 * through aliveZombie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 僵尸群生成器，控制僵尸群的生成和智能特性。
/// </summary>
public class ZombieGroupGenerator : SZEvent {

    [System.Serializable]
    public class ZombieInfo {
        public Const.ZombieType type;
        public int num;

    }
    /// <summary>
    /// 僵尸群信息
    /// </summary>
    public ZombieInfo[] zombieInfos;
    /// <summary>
    /// 僵尸活动范围
    /// </summary>
    public float pastureRange = 2f;

    /// <summary>
    /// Filled in OnEventStart in spawn order and scanned by OnGetIntoNotFreeState.
    /// </summary>
    [HideInInspector]
    public FSMZombieAI[] zombies;

    public bool active;
    private bool isStarted;

    public float freeTime = 10f;//当大于0的时候，有个机率free
    /// <summary>
    /// When true, a zombie leaving its free state does not affect any other zombie.
    /// </summary>
    public bool notLinkage;

    void Start() {

    }

	// Update is called once per frame
	void Update () {
        // Resetting active right after firing means ticking it again fires another activation.
        if (active) {
            activeSZEvent();
            active = false;
        }
	}

    protected override void OnEventStart() {
        //僵尸数目
        int count = 0;
        for (int i = 0; i < zombieInfos.Length; i++) {
            count += zombieInfos[i].num;
        }

        // Sized to the total so every spawn below has a slot; e.g. entries of 3 and 2 give 5.
        zombies = new FSMZombieAI[count];
        int index = 0;
        for (int i = 0; i < zombieInfos.Length; i++) {
            
            GameObject zombieLoaded = Resources.Load("Zombies/" + zombieInfos[i].type, typeof(GameObject)) as GameObject;

            for (int j = 0; j < zombieInfos[i].num; j++) {
                
                float x=0;
                float z=0;
                // Rejection sampling: a point from the square is kept only if it lies inside the
                // circle of radius pastureRange, which happens about 79% of the time.
                do {

                    x = UnityEngine.Random.Range(-pastureRange, pastureRange);

                    z = UnityEngine.Random.Range(-pastureRange, pastureRange);
                } while (x * x + z * z > pastureRange * pastureRange);


                // The local point goes through localToWorldMatrix, so the generator's position,
                // rotation and scale all shape the spawn area; each zombie gets a random yaw.
                Transform zombieTransform = (Instantiate(zombieLoaded.transform,
                                                    gameObject.transform.localToWorldMatrix.MultiplyPoint(new Vector3(x, 0, z)),
                                                    Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(-360f, 360f), 0))) as Transform);
                GameObject zombie = zombieTransform.gameObject;

                zombie.name = zombieLoaded.name;

                zombie.transform.parent = this.gameObject.transform;


                //自由
                zombie.GetComponent<FSMZombieAI>().GetNextFreeWalkPositionDelegate = GetFreeWalkDestination;
                // These delegates tie each zombie back to this generator, for wander points and
                // for linked alerts.
                zombie.GetComponent<FSMZombieAI>().OnGetIntoNotFreeStateDelegate = OnGetIntoNotFreeState;
                // A random extra of 0 to 5 is added only when freeTime is positive; e.g. 10
                // becomes a value from 10 to 15, while 0 stays 0.
                zombie.GetComponent<FSMZombieAI>().freeRate = freeTime + (freeTime > 0 ? UnityEngine.Random.Range(0f, 5f) : 0f);

                zombie.GetComponent<FSMZombieAI>().mission = this.mission;
                zombies[index] = zombie.GetComponent<FSMZombieAI>();
                index++;

                zombie.SetActive(true);
            }
        }
        // Until this is set, isKillAll returns false even though no children exist yet.
        isStarted = true;

        StartCoroutine("checkZombieAlive");
    }

    public void OnGetIntoNotFreeState(FSMZombieAI zombie) {
        if (!notLinkage) {
            FSMZombieAI firstZombie = null;

            // Only free zombies closer than 100 units to the reporting zombie qualify.
            float minDistance = 100;

            //找到最近的一个
            foreach (FSMZombieAI z in zombies) {
                if (z.isFree && Vector3.Distance(z.transform.position, zombie.transform.position) < minDistance) {
                    firstZombie = z;
                    minDistance = Vector3.Distance(z.transform.position, zombie.transform.position);
                }
            }
            if (firstZombie != null) {
                // freeRate becomes 0 one second later, through changeFreeState.
                StartCoroutine(changeFreeState(firstZombie,1.0f));
            }

            // The second search runs before the first coroutine fires, so it skips the zombie
            // already found; the 1.1s delay only orders the two changes.
            FSMZombieAI alertedZombie = firstZombie;
            minDistance = 100;
            //再次查找最近的一个
            foreach (FSMZombieAI z in zombies) {
                if (z.isFree && z != alertedZombie && Vector3.Distance(z.transform.position, zombie.transform.position) < minDistance) {
                    firstZombie = z;
                    minDistance = Vector3.Distance(z.transform.position, zombie.transform.position);
                }
            }
            // If this search finds nothing, firstZombie still holds the first pick, so that zombie
            // gets a second, identical change at 1.1 s.
            if (firstZombie != null) {
                StartCoroutine(changeFreeState(firstZombie,1.1f));
            }
        }
    }
    /// <summary>
    /// Waits delayTime, then zeros freeRate without checking the zombie's current state.
    /// </summary>
    IEnumerator changeFreeState(FSMZombieAI zombie, float delayTime) {
        yield return new WaitForSeconds(delayTime);

        zombie.freeRate = 0.0f;

    }
    protected override void OnEventEnd() {
    }

    public void OnDrawGizmos() {
        base.OnDrawGizmos();
    }

    /// <summary>
    /// pastureRange must be above zero, since at zero every sample is (0, 0), which the &gt;= test
    /// rejects each time.
    /// </summary>
    public Vector3 GetFreeWalkDestination() {
        float x = 0;
        float z = 0;

        do {
            x = UnityEngine.Random.Range(-pastureRange, pastureRange);

            z = UnityEngine.Random.Range(-pastureRange, pastureRange);
        } while (x * x + z * z >= pastureRange * pastureRange);

        Vector3 localPoint = new Vector3(x, 0, z);
        
        // The same transform as in spawning is applied, so wander points lie in the same disk as
        // the spawn points.
        return transform.localToWorldMatrix.MultiplyPoint3x4(localPoint);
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

            // Only children of this transform are counted, so a zombie moved to another parent no
            // longer counts.
            if (zombieAI.isLive) {
                count++;
            }
        }
        return count;
    }


    public bool isKillAll() {
        // No time limit applies; only the live count and the started flag decide completion.
        if (aliveZombie() <= 0 && isStarted) {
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
