using UnityEngine;

public static class TransformHelper
{
    /// <summary>
    /// Walks up from _tr (itself included) and returns the top-most Transform holding a component
    /// whose type name is _componentName; null when none has one.
    /// </summary>
    public static Transform TopParentComponent(Transform _tr, string _componentName)
    {
        Transform found = null;
        for (Transform cur = _tr; cur != null; cur = cur.parent)
        {
            Component[] comps = cur.GetComponents<Component>();
            for (int i = 0; i < comps.Length; ++i)
            {
                if (comps[i] != null && comps[i].GetType().Name == _componentName)
                {
                    found = cur;
                    break;
                }
            }
        }
        return found;
    }
}
