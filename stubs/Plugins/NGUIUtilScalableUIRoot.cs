// Stand-in for the NGUIUtil plug-in's NGUIUtilScalableUIRoot (keeps the UI root's scale to the screen; nothing to scale here).
using UnityEngine;

public class NGUIUtilScalableUIRoot : MonoBehaviour
{
}
