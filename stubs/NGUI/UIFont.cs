// NGUI stand-in: UIFont, a bitmap font a label may use; it holds no glyphs.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
