/*
 * Records whether this object is a primary objective, and for which side, from an integer code
 * passed to PrimaryTargetSideCode.
 */
using UnityEngine;

public class ObjectInfo : MonoBehaviour
{
    public ObjectiveType myObjectiveType;
    public enum ObjectiveType
    {
        NotPrimary,
        PrimarySide1,
        PrimarySide2
    }

    void PrimaryTargetSideCode(int code)
    {
        // Codes 0, 1 and 2 map to the three enum values. Any other code leaves myObjectiveType
        // unchanged.
        switch (code)
        {
            case 0:
                myObjectiveType = ObjectiveType.NotPrimary;
                break;
            case 1:
                myObjectiveType = ObjectiveType.PrimarySide1;
                break;
            case 2:
                myObjectiveType = ObjectiveType.PrimarySide2;
                break;
        }
    }
}
