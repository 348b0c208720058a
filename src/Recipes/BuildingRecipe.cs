/*
 * Recipe asset for a placeable building. It carries the layout-preview and final prefabs for the
 * up-down and right-left orientations, an icon, a display name and a useGridWhilePutting flag.
 */
using UnityEngine;

namespace Recipes
{
    [System.Serializable]
    [CreateAssetMenu(fileName="New building recipe", menuName = "New building recipe", order = 3)]
    public class BuildingRecipe : Recipe
    {
        [SerializeField] private GameObject BuildingUpDownLayoutPrefab;
        [SerializeField] private GameObject BuildingRightLeftLayoutPrefab;
        [SerializeField] private GameObject BuildingUpDownPrefab;
        [SerializeField] private GameObject BuildingRightLeftPrefab;

        [SerializeField] private Sprite buildingIcon;
        [SerializeField] private string buildingName;
        [SerializeField] private bool useGridWhilePutting;

        public Sprite BuildingIcon { get { return buildingIcon; } }
        public string BuildingName { get { return buildingName; } }

        public GameObject UpDownLayoutPrefab { get { return BuildingUpDownLayoutPrefab; } }
        public GameObject RightLeftLayoutPrefab { get { return BuildingRightLeftLayoutPrefab; } }
        public GameObject UpDownPrefab { get { return BuildingUpDownPrefab; } }
        public GameObject RightLeftPrefab { get { return BuildingRightLeftPrefab; } }

        public bool UseGridWhilePutting { get { return useGridWhilePutting; } }


        void OnEnable()
        {
            // Runs each time the asset is enabled and overwrites the inherited fields, so
            // IsBuilding always becomes true and sortTag becomes Building, whatever the inspector
            // holds.
            IsBuilding = true;
            sortTag = SortTags.Building;
        }
    }
}
