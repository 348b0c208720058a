/*
 * Registers the lake in the loaded location's lakes map, at a cell computed from its world
 * position, and places objects at random points inside its areas.
 */
using CustomEngine;
using UnityEngine;


namespace World.Nature
{
    public class Lake : MonoBehaviour
    {
        [SerializeField] private Transform mytransform;

        [SerializeField] private AreasData areasData;

        [SerializeField] private Zone lakeArea = new Zone();

        #region Properties

        public Transform MyTransform
        {
            get => mytransform;
        }

        public Zone LakeArea
        {
            get => lakeArea;
        }
        #endregion

        private void Start()
        {
            var lakeMapPos = Generation.WorldGenerator.Instance.CalculateLakesMapPosition(mytransform.position);
            LoadedWorldData.Instance.LoadedLocationData.LakesMap.SetElement(lakeMapPos.x, lakeMapPos.y, this);
        }

        /// <summary>
        /// Put transform in random point on current lake
        /// </summary>
        /// <param name="someobject"></param>
        public void PutObject(Transform someobject)
        {
            // The random point from areasData is added as a 2D offset to the lake's own position.
            someobject.transform.position = (Vector2)mytransform.position + areasData.GetRandomPointInRandomArea();
        }
    }
}
