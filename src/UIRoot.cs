/*
 * Adds no members to SingletonMono<UIRoot>; it only supplies the UIRoot type.
 */
using UnityEngine;

public class UIRoot : SingletonMono<UIRoot> 
{

}
