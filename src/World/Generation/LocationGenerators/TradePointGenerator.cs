/*
 * Builds the trade-point location around the midpoint of the given area. A stone floor and the
 * resource trader go at the centre, and the blueprints trader 3.5 units to its left. A rectangle
 * of fence pieces surrounds them. It reports no lakes.
 */
using UnityEngine;
using Database.Locations;
using CustomEngine;
using World.Nature;

namespace World.Generation.LocationGenerators
{
    public class TradePointGenerator : LocationGenerator
    {
        [SerializeField]
        private GameObject stoneFloor;
        [SerializeField]
        private GameObject fence;

        [SerializeField]
        private GameObject resourceTraderPrefab;
        [SerializeField]
        private GameObject blueprintsTraderPrefab;

        private const float BUILDING_WIDTH = 6.588f;
        private const float BUILDING_HEIGHT = 3f;
        private const float FENCE_LENGTH = 1.92f;

        public override void GenerateLocation(Vector2 leftDownCorner, Vector2 rightUpCorner, LocationData locationData)
        {
            Vector2 centerPosition = new Vector2((rightUpCorner.x + leftDownCorner.x) / 2, (rightUpCorner.y + leftDownCorner.y) / 2);
            Instantiate(stoneFloor, centerPosition, Quaternion.identity);

            Instantiate(resourceTraderPrefab, centerPosition, Quaternion.identity);
            Instantiate(blueprintsTraderPrefab, centerPosition + new Vector2(-3.5f, 0), Quaternion.identity);

            for (int i = -3; i < 4; i++)
            {
                // Top row, i from -3 to 3 skipping 0: six pieces at y +3, leaving a
                // one-fence-length gap above the centre.
                if (i != 0) Instantiate(fence, centerPosition + new Vector2(i * FENCE_LENGTH, BUILDING_HEIGHT), Quaternion.identity);
            }
            for (int i = -3; i < 4; i++)
            {
                // Bottom row has all seven pieces, spanning x from -5.76 to +5.76 (3 × 1.92).
                Instantiate(fence, centerPosition + new Vector2(i * FENCE_LENGTH, -1 * BUILDING_HEIGHT), Quaternion.identity);
            }
            for (int i = -1; i < 2; i++)
            {
                // Side walls: three pieces each at x ±6.588 and y -1.92, 0, +1.92, rotated 90
                // degrees to run vertically.
                Instantiate(fence, centerPosition + new Vector2(-1 * BUILDING_WIDTH, i * FENCE_LENGTH), Quaternion.Euler(0, 0, 90));
            }
            for (int i = -1; i < 2; i++)
            {
                Instantiate(fence, centerPosition + new Vector2(BUILDING_WIDTH, i * FENCE_LENGTH), Quaternion.Euler(0, 0, 90));
            }
        }

        public override FixedTable<Lake> GetLakesMap()
        {
            return FixedTable<Lake>.CreateEmpty();
        }
    }
}
