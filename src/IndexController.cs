/*
 * Unity component whose only state is a public integer field named index.
 */
using UnityEngine;

public class IndexController : MonoBehaviour
{
    public int index;
}
