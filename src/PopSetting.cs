/*
 * Settings popup that adds nothing to BasePopMain's behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PopSetting : BasePopMain {

}
