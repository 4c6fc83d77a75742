/*
 * As an SZEvent, spawns a fixed number of zombies. On start, one coroutine instantiates num random
 * prefabs, one every deltaTime seconds, near the generator and parents them to it. A second
 * coroutine polls once a second until every zombie has spawned and no child is alive, then sets
 * isDone and raises OnEventDone. Each spawn receives the event's mission and the straight-flight
 * distance.
 */
using UnityEngine;
using System.Collections;

public class ZombieFlyGenerator : SZEvent
{
        /// <summary>
        /// Number of zombies to spawn; 0 finishes spawning at once.
        /// </summary>
        public int num = 0;
        public Transform[] zombieList;
        /// <summary>
        /// Spread per axis added only in the positive direction, e.g. an x of 4 places spawns 0 to
        /// 4 units along +x.
        /// </summary>
        public Vector3 randomPositionRange = Vector3.zero;

        private bool isStarted;
        /// <summary>
        /// Set after the last spawn; isKillAll requires it, so the event can't end between spawns
        /// while every zombie spawned so far is dead.
        /// </summary>
        private bool isGeneratorAll = false;
        public float deltaTime = 1;
        
    public float straightFlyDistance = 2;   // The distance of flying in a straight line

        protected IEnumerator GenerateZombies()
        {
            Debug.Log("GenerateZombies");
            for (int remaining = this.num; remaining > 0; --remaining)
            {
                float x = transform.position.x + Random.Range(0, randomPositionRange.x);
                float y = transform.position.y + Random.Range(0, randomPositionRange.y);
                float z = transform.position.z + Random.Range(0, randomPositionRange.z);
                Vector3 position = new Vector3(x, y, z);
                // The int overload excludes the upper bound, so any prefab can be picked;
                // zombieList must not be empty.
                Transform zombiePrefab = zombieList[Random.Range(0, zombieList.Length)];
                Transform zombie = Instantiate(zombiePrefab, position, transform.rotation) as Transform;
                zombie.name = zombiePrefab.name;
                zombie.gameObject.SetActive(true);
                // Parenting is what lets aliveZombie count it.
                zombie.parent = transform;
                zombie.GetComponent<FSMZombieAI>().mission = mission;
                
                // Each zombie flies straight this far before it steers, the same leg the gizmo
                // draws.
                zombie.gameObject.GetComponent<FSMFlyZombieAI>().straightFlyDistance = straightFlyDistance;
                yield return new WaitForSeconds(deltaTime);
            }
            isGeneratorAll = true;
        }

        protected override void OnEventStart()
        {
            base.OnEventStart();
            isStarted = true;
            isDone = false;
            isGeneratorAll = false;
            StartCoroutine("GenerateZombies");
            StartCoroutine("checkZombieAlive");
        }

        protected override void OnEventEnd()
        {
            base.OnEventEnd();
            Debug.Log("Zombie_Generator OnEventEnd");
        }

        /// <summary>
        /// Counts children whose FSMZombieAI reports isLive; every child is checked, so each one
        /// must carry that component.
        /// </summary>
        public int aliveZombie()
        {
            int count = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                FSMZombieAI childZombieAI = child.gameObject.GetComponent<FSMZombieAI>();
                if(childZombieAI.isLive)
                {
                    count++;
                }
            }
            return count;
        }

        public bool isKillAll()
        {
            if(aliveZombie() <=0 && isStarted && isGeneratorAll)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Polls once a second and finishes only after spawning is complete and no child is alive.
        /// </summary>
        IEnumerator checkZombieAlive()
        {
            while (!isKillAll())
            {
                yield return new WaitForSeconds(1);
            }
            isDone = true;
            if(OnEventDone != null)
            {
                OnEventDone(this);
            }
            yield return null;
        }

        /// <summary>
        /// Draws the straight-flight leg along the generator's forward axis, e.g. 2 units ahead
        /// with the default.
        /// </summary>
        void OnDrawGizmos()
        {
            base.OnDrawGizmos();
            Vector3 originPos = transform.position;
            Vector3 offset = transform.rotation * new Vector3(0, 0, straightFlyDistance);
            Debug.DrawLine(originPos, offset + originPos, Color.red);
        }
}
