using UnityEngine;
/// <summary>
/// Manages creation, existance and acsess to any instances designed to be persistent.
/// Automatically creates an instance when its first missed, also can accep instance that
/// being prepared in the editor.
/// 
/// Usage:
/// public class ExplodingBarrel : WPN_Singletone<ExplodingBarrel>
/// 
/// Access Anywhere:
/// ExplodingBarrel.instance . . . . 
/// </summary>
public class WPN_Singletone<T> : MonoBehaviour where T : MonoBehaviour{
    /// <summary>
    /// The instance is cached on first access, so later reads skip the scene search.
    /// </summary>
    private static T _instance;

    public static T instance{
        get{
            // An instance already in the scene, such as one set up in the editor, is reused before
            // a new GameObject is made.
            if (_instance == null){
                _instance = FindObjectOfType(typeof (T)) as T;

                if (_instance == null){
                    var go = new GameObject( typeof (T).Name );
                    _instance = go.AddComponent<T>();
                }
            }

            return _instance;
        }
    }
    /// <summary>
    /// Unlike instance, this never creates or searches; it only reports whether one is already
    /// cached.
    /// </summary>
    public static bool HasInstance{

        get{
            if (_instance == null)
                return false;
            return true;
        }
    }
}
