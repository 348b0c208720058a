/*
 * Generates the dead-town location by tiling wasteland floor across the area. It then places four
 * town-part prefabs at hard-coded world positions, which do not depend on the corners passed in.
 * It reports no lakes.
 */
using UnityEngine;
using Database.Locations;
using CustomEngine;
using World.Nature;

namespace World.Generation.LocationGenerators
{
    public class DeadTownGenerator : LocationGenerator
    {
        [SerializeField]
        [CuriousAttributes.Prefab]
        private GameObject DeadTownPart1;
        [SerializeField]
        [CuriousAttributes.Prefab]
        private GameObject DeadTownPart2;
        [SerializeField]
        [CuriousAttributes.Prefab]
        private GameObject DeadTownPart3;
        [SerializeField]
        [CuriousAttributes.Prefab]
        private GameObject DeadTownPart4;

        [SerializeField]
        [Min(0)]
        private float wastelandFloorSize = 40;
        [SerializeField]
        [CuriousAttributes.Prefab]
        private GameObject wastelandFloorPrefab;

        public override void GenerateLocation(Vector2 leftDownCorner, Vector2 rightUpCorner, LocationData locationData)
        {
            GenerateFloor(leftDownCorner, rightUpCorner);
            Instantiate(DeadTownPart1, new Vector3(-51, 50, 0), Quaternion.identity);
            Instantiate(DeadTownPart2, new Vector3(44, 50, 0), Quaternion.identity);
            Instantiate(DeadTownPart3, new Vector3(45, -50, 0), Quaternion.identity);
            Instantiate(DeadTownPart4, new Vector3(-45, -50, 0), Quaternion.identity);
        }

        public override FixedTable<Lake> GetLakesMap()
        {
            return FixedTable<Lake>.CreateEmpty();
        }

        private void GenerateFloor(Vector2 leftDownCorner, Vector2 rightUpCorner)
        {
            // The tile count comes from the x extent only and the grid is square: width 200 with
            // tile size 40 gives 200/40 + 2 = 7 tiles each way.
            int floorAmount = (int)((rightUpCorner.x - leftDownCorner.x) / wastelandFloorSize) + 2;
            for (int x = 0; x < floorAmount; x++)
                for (int y = 0; y < floorAmount; y++)
                {
                    // The half-tile offset starts the grid half a tile before the corner: with
                    // left x -100 and size 40, tiles sit at x -120, -80, ..., 120.
                    Vector2 pos = new Vector2(leftDownCorner.x + wastelandFloorSize * (x - 0.5f), leftDownCorner.y + wastelandFloorSize * (y - 0.5f));
                    Instantiate(wastelandFloorPrefab, pos, Quaternion.identity);
                }
        }
    }
}
