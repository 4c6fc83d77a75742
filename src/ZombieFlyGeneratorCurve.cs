/*
 * As an SZEvent, spawns zombies in waves driven by an AnimationCurve over the event's duration.
 * Once a second, GenerateZombies evaluates the curve at the whole seconds elapsed since start and
 * instantiates that many random prefabs around the generator. It stops after more than endTime
 * seconds have passed. checkZombieAlive polls once a second and raises OnEventDone once that time
 * is over and no child of the generator is alive.
 */
using UnityEngine;
using System.Collections;


public class ZombieFlyGeneratorCurve : SZEvent
{
        public AnimationCurve generateCurve;
        public Transform[] zombieList;
        public Vector3 randomPositionRange = Vector3.zero;
        private bool isStarted;
        /// <summary>
        /// Time.time at event start; spawn counts and the end check are measured from it.
        /// </summary>
        private float markTime = 0;
        
    public float straightFlyDistance = 2;   // The distance of flying in a straight line

        protected IEnumerator GenerateZombies()
        {
            Debug.Log("GenerateZombies");
            while(true)
            {
                // Truncated to whole seconds, so the curve is sampled at 0, 1, 2 and so on; e.g.
                // 3.7 s reads the curve at 3.
                int currentTime = (int)(Time.time - markTime);
                // The curve value, truncated, is the number spawned this tick: 2.9 spawns 2, and
                // anything below 1 spawns none.
                int count = (int)generateCurve.Evaluate(currentTime);
                for (int i =0; i < count; i++)
                {
                    // The spread is symmetric here: an x of 4 gives −4..4.
                    float x = transform.position.x + Random.Range(-randomPositionRange.x, randomPositionRange.x);
                    float y = transform.position.y + Random.Range(-randomPositionRange.y, randomPositionRange.y);
                    float z = transform.position.z + Random.Range(-randomPositionRange.z, randomPositionRange.z);
                    Vector3 position = new Vector3(x, y, z);
                    Transform zombiePrefab = zombieList[Random.Range(0, zombieList.Length)];
                    Transform zombie = Instantiate(zombiePrefab, position, transform.rotation) as Transform;
                    zombie.name = zombiePrefab.name;
                    zombie.gameObject.SetActive(true);
                    zombie.parent = transform;
                    // Each child needs an FSMZombieAI, which aliveZombie also reads.
                    zombie.GetComponent<FSMZombieAI>().mission = mission;
                    zombie.gameObject.GetComponent<FSMFlyZombieAI>().straightFlyDistance = straightFlyDistance;
                }
                // The tick that first passes endTime still spawns its wave, and then spawning
                // stops.
                if (Time.time - markTime <= endTime)
                {
                    yield return new WaitForSeconds(1);
                }
                else
                {
                    break;
                }
            }
        }

        protected override void OnEventStart()
        {
            base.OnEventStart();
            isStarted = true;
            markTime = Time.time;
            isDone = false;
            StartCoroutine("GenerateZombies");
            StartCoroutine("checkZombieAlive");
        }

        protected override void OnEventEnd()
        {
            base.OnEventEnd();
            Debug.Log("Zombie_Generator OnEventEnd");
        }

        /// <summary>
        /// Counts children whose FSMZombieAI reports isLive; each child must carry that component.
        /// </summary>
        public int aliveZombie()
        {
            int count = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                FSMZombieAI childZombieAI = child.gameObject.GetComponent<FSMZombieAI>();
                if (childZombieAI.isLive)
                {
                    count++;
                }
            }
            return count;
        }

        public bool isKillAll()
        {
            // True only once endTime has passed and no child is alive, so a moment with no live
            // zombies before that doesn't end the event.
            if (aliveZombie() <= 0 && isStarted && (Time.time -markTime > endTime) && isStarted)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Polls once a second; OnEventDone is raised once, after isDone is set.
        /// </summary>
        IEnumerator checkZombieAlive()
        {
            while (!isKillAll())
            {
                yield return new WaitForSeconds(1);
            }
            isDone = true;
            if (OnEventDone != null)
            {
                OnEventDone(this);
            }
            yield return null;
        }

        void OnDrawGizmos()
        {
            base.OnDrawGizmos();
            Vector3 originPos = transform.position;
            // Draws the straight-flight leg along the generator's forward axis.
            Vector3 offset = transform.rotation * new Vector3(0, 0, straightFlyDistance);
            Debug.DrawLine(originPos, offset + originPos, Color.red);
        }
}
