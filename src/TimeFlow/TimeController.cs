using System;

using UnityEngine;

namespace TimeFlow
{
    /// <summary>
    /// The day's phases: loot, then applications, then the clock, which ends the day when it is full.
    /// </summary>
    public class TimeController : MonoBehaviour
    {
        [SerializeField] private float dayDurationSeconds = 10f;

        public Action LootStarted;
        public Action ApplicationsStarted;
        public Action DayEnded;
        public Action<float> DayTicked;

        public int CurrentDay { get; private set; }
        public float TimeOfDay { get; private set; }
        public float DayDurationSeconds => dayDurationSeconds;
        public float DayNormalizedProgress => TimeOfDay / dayDurationSeconds;

        private bool running;

        public void StartDay()
        {
            CurrentDay++;
            TimeOfDay = 0f;
            running = false;
            LootStarted?.Invoke();
        }

        public void FinishLoot()
        {
            ApplicationsStarted?.Invoke();
        }

        public void FinishApplications()
        {
            running = true;
        }

        private void Update()
        {
            if (!running)
                return;

            TimeOfDay = Mathf.Min(TimeOfDay + Time.deltaTime, dayDurationSeconds);
            DayTicked?.Invoke(Time.deltaTime);
            if (TimeOfDay >= dayDurationSeconds)
            {
                running = false;
                DayEnded?.Invoke();
            }
        }
    }
}
