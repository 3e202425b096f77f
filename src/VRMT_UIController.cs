/*
 * Holds scene references to palettes and paired UI labels, published as the static `me`, and gives
 * static methods that match each label pair to the current state of other systems. Awake sets the
 * starting UI: both palettes hidden and only the first options page showing. It reads materials
 * from VRMT_GameController.me, so that controller's Awake must already have run.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRMT_UIController : MonoBehaviour 
{
    public GameObject artpackPalette;
    public GameObject tutorialAndHelpers;
    public GameObject optionsPalette;
    public GameObject[] optionsPages;

    public GameObject flyWalkButton;
    public GameObject flyText;
    public GameObject walkText;
    public GameObject hideTutText;
    public GameObject showTutText;
    public GameObject noShadowsText;
    public GameObject hardShadowsText;
    public GameObject softShadowsText;

    public GameObject yesInvertFlying;
    public GameObject noInvertFlying;

    public GameObject saveScene;
    public GameObject alreadySaved;

    public MeshRenderer leapMakeFist;
    public MeshRenderer leapPushButton;
    public MeshRenderer leapHandButton;

    public GameObject gridSnapOn;
    public GameObject gridSnapOff;

    public Text debugText;

    static Material buttonSelectedMat;
    static Material buttonNormalMat;

    public static VRMT_UIController me;

    void Awake ()
    {
        me = this;
        
        artpackPalette.SetActive(false);

        optionsPalette.SetActive(false);
        // Only page 0 stays active. An empty array leaves all pages as they are.
        for (int i = 0; i < optionsPages.Length; i++)
            optionsPages[i].SetActive(i == 0);

        buttonSelectedMat = VRMT_GameController.me.uiSettings.screenSelectedMaterial;
        buttonNormalMat = VRMT_GameController.me.uiSettings.screenNormalMaterial;
    }

    #region Set Visuals

    public static void CloseOptionsPalette()
    {
        me.optionsPalette.SetActive(false);
    }

    public static void SetFlyWalkButtonText(bool showFly)
    {
        // Exactly one of the fly and walk labels is shown: fly when showFly is true.
        me.flyText.SetActive(showFly);
        me.walkText.SetActive(!showFly);
    }

    public static void UpdateTutorialVisibility()
    {
        me.hideTutText.SetActive(VRMT_DemoSequence.ShowingTutorial);
        me.showTutText.SetActive(!VRMT_DemoSequence.ShowingTutorial);
        // The hide label shows while the tutorial is showing and the show label shows while it is
        // hidden. The tutorial objects follow the same flag.
        me.tutorialAndHelpers.SetActive(VRMT_DemoSequence.ShowingTutorial);
    }

    public static void UpdateShadowSetting()
    {
        // At most one shadow label is active. If the setting is none of the three listed values,
        // all three are hidden.
        me.noShadowsText.SetActive((VRMT_GraphicsSettings.ShadowSetting == ShadowSetting.None));
        me.hardShadowsText.SetActive((VRMT_GraphicsSettings.ShadowSetting == ShadowSetting.Hard));
        me.softShadowsText.SetActive((VRMT_GraphicsSettings.ShadowSetting == ShadowSetting.Soft));
    }

    public static void UpdateInvertVerticalControl()
    {
    }

    public static void UpdatedSceneSaved()
    {
        // The save label shows only while there are unsaved changes, and the already-saved label
        // shows otherwise.
        me.saveScene.SetActive(!VRMT_EntitySaveLoad.AllChangesSaved);
        me.alreadySaved.SetActive(VRMT_EntitySaveLoad.AllChangesSaved);
    }

    public static void UpdateLeapDoMethod()
    {
    }

    public static void UpdateGridSnapping()
    {
        me.gridSnapOn.SetActive(VRMT_Snapping.SnapToGrid);
        me.gridSnapOff.SetActive(!VRMT_Snapping.SnapToGrid);
    }

    #endregion
}
