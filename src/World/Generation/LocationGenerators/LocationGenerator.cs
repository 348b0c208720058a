using CustomEngine;
using Database.Locations;
using UnityEngine;
using World.Nature;

namespace World.Generation.LocationGenerators
{
    // Создаёт в указанной локации необходимые объекты, реализует особые условия локации.
    public abstract class LocationGenerator : ScriptableObject
    {
        public abstract void GenerateLocation(Vector2 leftDownCorner, Vector2 rightUpCorner, LocationData locationData);

        public abstract FixedTable<Lake> GetLakesMap();
    }
}
