/*
 * Declares ShortcutKey, a class with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShortcutKey
{

    

}
