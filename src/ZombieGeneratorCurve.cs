/*
 * Spawns zombies once per second while the event runs, taking each second's count from an
 * animation curve, and reports the event done once spawning time is over and no spawned zombie is
 * alive. OnEventStart stamps markTime and starts two coroutines by name. GenerateZombies
 * instantiates zombies and parents them under this object. checkZombieAlive polls isKillAll, which
 * counts live children through aliveZombie. Parenting is the state the two share: only children of
 * this transform are counted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 计划事件：随时间的改变，生成不同的僵尸，生成僵尸的数量通过动画曲线来指定。
/// 事件是否结束依赖于，是否有足够的僵尸刷新。
/// </summary>
public class ZombieGeneratorCurve : SZEvent {
    /// <summary>
    /// 僵尸生成曲线，纵轴表示数量，横轴表示时间。
    /// </summary>
	public AnimationCurve generateCurve;
    /// <summary>
    /// 随机位置范围。
    /// </summary>
    public Vector3 randomPositionRange;

    /// <summary>
    /// Serializable so the entries can be edited in the Inspector.
    /// </summary>
    [System.Serializable]
    public class Zombie {
        public Transform zombie;
        public int level;
    }
    /// <summary>
    /// 僵尸种类列表
    /// </summary>
    public Zombie[] zombieList;
    /// <summary>
    /// 标记时间
    /// </summary>
	float markTime;

    public bool randomDirection;

    private bool isStarted;

    protected void Start() {
        base.Start();
        Debug.Log("Zombie_Generator start");
    }

    protected void Awake() {

    }

	protected void Update () {

	}

	protected void OnEnable () {
        
	}

	protected void OnDisable () {
        
	}
    /// <summary>
    /// 刷新僵尸的协同
    /// </summary>
    /// <returns></returns>
	protected IEnumerator GenerateZombies() {
		while(true){
			// Elapsed time is truncated before sampling, so the curve is read at whole seconds;
			// e.g. at 3.8 s the curve is read at 3, and a value of 2.7 there spawns 2 zombies.
			int currentTime = (int)(Time.time-markTime);

			int count = (int)generateCurve.Evaluate(currentTime);
			
			for(int i=0;i<count;i++){
				Quaternion rotation;
				if(randomDirection){
					rotation = Random.rotation;
                    Vector3 eulers = rotation.eulerAngles;
                    // Keeping only the yaw of a random rotation gives a random heading while the
                    // zombie stays upright.
                    rotation.eulerAngles = new Vector3(0, eulers.y, 0);
				}else{
					rotation = transform.rotation;
				}

				// Each axis offset runs from 0 to the range value, so zombies land in a box that
				// extends from the generator position on the positive side only.
				Vector3 position = new Vector3(transform.position.x+Random.Range(0,randomPositionRange.x),
                                                transform.position.y+Random.Range(0,randomPositionRange.y),
                                                transform.position.z+Random.Range(0,randomPositionRange.z));
				
				// The int overload excludes its upper bound, giving 0 to Length-1, so zombieList
				// must hold at least one entry.
				int index = UnityEngine.Random.Range(0, zombieList.Length);

                Transform zombie = (Instantiate(zombieList[index].zombie, position, rotation) as Transform);
				
                //为了便于使用UnityEditor查看
				zombie.gameObject.name = zombieList [index].zombie.gameObject.name;

				// An instance copies the prefab's active flag, so this switches on zombies whose
				// template is kept inactive.
				zombie.gameObject.SetActive(true);

				zombie.GetComponent<FSMZombieAI>().mission = mission;
				
				// Parenting here is what lets aliveZombie find this zombie later.
				zombie.parent = this.transform;
			}
			
			// The check follows the batch, so the second that passes endTime still spawns its full
			// count before the loop stops.
			if(Time.time-markTime>endTime){
				break;
			}
			yield return new WaitForSeconds(1);
		}
        yield return null;
	}

    protected override void OnEventStart() {
        base.OnEventStart();

        isStarted = true;

        // markTime is the zero point for both the curve lookup and the endTime test in isKillAll.
        markTime = Time.time;

        isDone = false;
        // Coroutines started by string are looked up by method name, so renaming GenerateZombies
        // or checkZombieAlive needs the same change here.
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

            // Children without FSMZombieAI are skipped, so other child objects do not hold the
            // event open.
            if (zombieAI != null && zombieAI.gameObject!= null && zombieAI.isLive) {
                count++;
            }
        }
        return count;
    }


    public bool isKillAll() {
        // All three must hold: spawn time has passed endTime, no child is alive, and the event has
        // started.
        if (Time.time - markTime > endTime && aliveZombie() <= 0 && isStarted) {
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
        // isDone is set before OnEventDone is raised, so listeners already see the event as
        // finished.
        isDone = true;

        if (OnEventDone != null)
            OnEventDone(this);

        yield return null;
    }

}
