/*
 * Declares an empty component with no fields or behavior.
 */
using UnityEngine;
using ForDev;
using Protocol;

public class UIGetPathList : MonoBehaviour
{
}
