/*
 * Static helpers with no state of their own. They look up scene objects by tag, pick the object
 * nearest a point, map mouse event types to touch phase values, convert world positions to GUI
 * coordinates and normalise angles.
 */
using UnityEngine;  
using System.Collections;
   
public class CommonFunctions {  

    public static ArrayList 
    GetGameObjectALByTag(string tag)
    {
        GameObject[] objs = null; 
        objs = GameObject.FindGameObjectsWithTag(tag);
        return new ArrayList(objs);
    }

    public static GameObject GetGameObjectByTag(string tag)
    {
        return GameObject.FindWithTag(tag);
    }

    /// <summary>
    /// Returns null when no object carries the tag or the first one found lacks the named
    /// component.
    /// </summary>
    public static Component GetComponentByTag(string tag, string componentName)
    {
        GameObject obj = GameObject.FindWithTag(tag);
        if (obj != null)
        {
            Component comp = obj.GetComponent(componentName);
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }

    public static bool GUITextureHitTest(GUITexture texture, Vector3 position)
    {
        return texture.HitTest(position) ? true : false;
    }
     
    /// <summary>
    /// Returns null for an empty list. On equal distances the earlier entry wins because the test
    /// is strict.
    /// </summary>
    static public GameObject
    FindClosestGameObject(Vector3 pos, ArrayList obj )
    {
        GameObject closest = null;
        float closestDistance = Mathf.Infinity;
		foreach (GameObject gObj in obj)
        {                   
            float distanceToPos = Vector3.Distance(gObj.transform.position, pos);
            if (distanceToPos < closestDistance)
            {
                closestDistance = distanceToPos;
                closest = gObj;
            }  
        }                 
        return closest;     
    }    
    
    /// <summary>
    /// The values match Unity's TouchPhase numbering: Began 0, Moved 1, Ended 3. Any other event
    /// type also yields 0, the same as a mouse press.
    /// </summary>
    public static int
    WindowsPhaseToTouchPhase(EventType windowsPhase)
    {
        int touchPhaseValue = 0;
        if (windowsPhase ==  EventType.MouseDown)
        	touchPhaseValue =	 0;
        else if (windowsPhase == EventType.MouseDrag)
            touchPhaseValue = 1;
        else if (windowsPhase == EventType.MouseUp)
            touchPhaseValue = 3;

        return touchPhaseValue;
    }
    
    public static Vector2
    WorldToScreenPosition(Vector3 worldPosition)
    {
        if( Camera.main != null )
        {
            Vector3 ScreenCoordinates = Camera.main.WorldToScreenPoint(worldPosition);
            Vector2 TowerGUICoordinates = new Vector2();
                   
            TowerGUICoordinates.x = ScreenCoordinates.x;
            // Screen coordinates grow upward from the bottom, while GUI coordinates grow downward
            // from the top, so y is flipped.
            TowerGUICoordinates.y = Screen.height - ScreenCoordinates.y;
            return TowerGUICoordinates;
        }
        // Without a main camera, the result is the zero vector.
        return new Vector2();
    }
    
    /// <summary>
    /// Maps an Euler angle in 0..360 onto -180..180, so that 270 becomes -90 and 180 stays 180.
    /// </summary>
    public static float GetConvertedAngle(float angle)
    {
        if (angle > 180)
            return (angle - 360);
        else
            return angle;
    }
}
