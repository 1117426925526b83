/*
 * Declares a list type that adds nothing to UIScrollListBase.
 */
using UnityEngine;
using ForDev;

public class UIGetPath : UIScrollListBase {
}
