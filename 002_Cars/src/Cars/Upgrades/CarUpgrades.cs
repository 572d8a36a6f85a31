using UnityEngine;

namespace Cars.Upgrades
{
    /// <summary>
    /// Shows the visual upgrade parts for the car's visual levels. A part is a child of the car
    /// named after its category and level, e.g. "Brakes2", shown only at that level; level 0 shows
    /// none.
    /// </summary>
    public class CarUpgrades : CarMonoBehaviour
    {
        private const int MAX_VISUAL_LEVEL = 3;

        protected override void Start()
        {
            base.Start();
            ShowParts();
        }

        public void ShowParts()
        {
            CarInstanceConfig config = GetComponent<Car>().carConfig;
            ShowParts("Brakes", config.visualBrakes);
            ShowParts("Controlability", config.visualControlability);
            ShowParts("Durability", config.visualDurability);
            ShowParts("Speed", config.visualSpeed);
        }

        private void ShowParts(string category, int level)
        {
            for (int i = 1; i <= MAX_VISUAL_LEVEL; i++)
            {
                foreach (Transform part in transform.FindChildrenRecursively(category + i))
                {
                    part.gameObject.SetActive(i == level);
                }
            }
        }
    }
}
