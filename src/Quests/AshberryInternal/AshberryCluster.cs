/*
 * A pooled quest obstacle that spawns its berries at placeholder children and counts each pickup
 * toward the WF_Ashberries quest. OnInstantiate replaces every AshberryPlaceholder with an
 * instance of the preset prefab under the same parent and keeps those instances in an array. OnPop
 * reactivates the object and restores every berry; OnPush deactivates it. Each berry calls Perform
 * when it is taken.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.AshberryInternal
{
	public class AshberryCluster : BaseQuestObstacle
	{
        [SerializeField] private AshberryPreset _preset;

        private GameObject _gameObject;
        private Ashberry[] _ashberries;

        public override QuestName questName { get { return QuestName.WF_Ashberries; } }
        
        public void Restore()
        {
            for (int i = 0, count = _ashberries.Length; i < count; i++)
            {
                _ashberries[i].Restore();
            }
        }

        public override void Perform()
        {
            // Perform runs once per berry taken, so picking up five berries adds five done steps.
            // The pass state already becomes Success on the first pickup.
            _passState = QuestObstaclePassState.Success;
            UnityAutoSingleton<QuestManager, UnityAutoSingleton.ImmortalAspect>.I.IncreaseDoneStepsCount(questName, 1);
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            _gameObject = gameObject;
            InitAshberries();
        }

        public override void OnPush()
        {
            base.OnPush();
            _gameObject.SetActive(false);
        }

        public override void OnPop()
        {
            base.OnPop();
            _gameObject.SetActive(true);
            // Restoring on every pop re-enables the berries that were taken during the previous
            // use.
            RestoreAshberries();
        }


        private void InitAshberries()
        {
            // Сбор заполнителей ягод
            AshberryPlaceholder[] placeholders = GetComponentsInChildren<AshberryPlaceholder>();
            int count = placeholders.Length;
            _ashberries = new Ashberry[count];

            for (int i = 0; i < count; i++)
            {
                // Заполнители ягод - оригинальные (нужны только их трансформ), созданные - настоящие
                Transform placeholderTransform = placeholders[i].transform;

                // Родитель, к которому будут привязаны ягоды
                Transform parentTransform = placeholderTransform.parent;

                // Создание и инициализация ягоды
                Ashberry ashberry = Instantiate(_preset.prefab, placeholderTransform.position, placeholderTransform.rotation, parentTransform);
                // Init must run before Restore, because it caches the components that Restore and
                // the pickup rely on.
                ashberry.Init(this);

                // Сохранение ягоды в массив (для восстановления при повторном использовании)
                _ashberries[i] = ashberry;

                // Уничтожение заполнителя
                Destroy(placeholderTransform.gameObject);
            }
        }

        /// <summary>
        /// Восстановление ягод
        /// </summary>
        private void RestoreAshberries()
        {
            for (int i = 0, count = _ashberries.Length; i < count; i++)
            {                
                _ashberries[i].Restore();
            }
        }
    }
}
