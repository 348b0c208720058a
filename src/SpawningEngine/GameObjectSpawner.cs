/*
 * Turns an id into a GameObject in three stages: an exact name match in PullObjects, then a
 * Resources load of the path that AssetManager gives for the id, and last a copy of errorObject
 * labelled with the id. Get returns the most recently enabled spawner.
 */
using UnityEngine;
using Database.Assets;
using ErrorHandling;

namespace SpawningEngine
{
    public class GameObjectSpawner : MonoBehaviour
    {
        private static GameObjectSpawner instance;
        [SerializeField] private GameObject[] PullObjects = new GameObject[0];
        [SerializeField] private AssetManager assetManager;
        [SerializeField] private GameObject errorObject;

        public static GameObjectSpawner Get()
        {
            return instance;
        }

        private void OnEnable()
        {
            instance = this;
        }

        /// <summary>
        /// Spawn a gameobject by ID
        /// </summary>
        public GameObject GetGameObject(string id)
        {
            Log("Searching for pooled objects... (Pool count: " + PullObjects.Length.ToString() + ")");

            for (int i = 0; i < PullObjects.Length; i++)
            {

                Log("Pooled object: " + PullObjects[i].name);


                Log("Compare: " + id + " == " + PullObjects[i].name + " ?");

                // A pool hit returns the stored object itself, not a new instance; only the later
                // branches call Instantiate.
                if (PullObjects[i].name == id)
                {
                    Log("true");

                    return PullObjects[i];
                }
                else
                {

                    Log("false");
                        
                }

                
            }

            string path = assetManager.GetAssetPath(id);

            // An empty path skips loading and goes to the error object that shows only the id.
            if (path != "")
            {
                GameObject loaded = Resources.Load<GameObject>(path);

                // A path that loads nothing still yields an error object, labelled with both the
                // id and the path so the entry can be traced.
                if (loaded == null)
                {
                    GameObject clone = Instantiate(errorObject);
                    clone.GetComponent<ErrorObject>().text = "ID: " + id + ", \npath: " + path;
                    return clone;
                }

                return Instantiate(loaded); 
            }

            {
                GameObject clone = Instantiate(errorObject);
                clone.GetComponent<ErrorObject>().text = "ID: " + id;
                return clone;
            }
        }


        private void Log(string text)
        {

        }
    }
}
