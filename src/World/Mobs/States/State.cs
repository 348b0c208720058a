using UnityEngine;
using System.Collections;

namespace World.Mobs.States
{
    // Этот класс отражает поведенческий "стэйт" игрового объекта
    public abstract class State : MonoBehaviour
    {
        [SerializeField]
        protected Mob mob;   // ссылка на моба
        // В этом делегате ссылка на этот стэйт, в свитче определить, какой стэйт отработал, 
        // изменить нужные поля и запустить необходимое действие
        public delegate void OnStateWorkFinished(State finishedState);

        public bool IsWorking { get { return isWorking; } }

        private bool isWorking;
        private int stopsCount;

        public void StartWork()
        {
            isWorking = true;
            StartWorking();
        }

        public void StartWork(float time, OnStateWorkFinished callback)
        {
            isWorking = true;
            StartWorking();
            StartCoroutine(WorkTimer(time, callback, stopsCount));
        }

        private IEnumerator WorkTimer(float time, OnStateWorkFinished callback, int stops)
        {
            yield return new WaitForSecondsRealtime(time);
            if (isWorking && stops == stopsCount)
            {
                StopWork();
                callback(this);
            }
        }

        public void StopWork()
        {
            isWorking = false;
            stopsCount++;
            StopWorking();
        }

        protected abstract void StartWorking();
        protected abstract void StopWorking();
    }
}
