/*
 * Store menu with no behaviour beyond what the Menu base class provides.
 */
using UnityEngine;
using Lorrorio.Core;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class MenuStore : Menu 
{
}
