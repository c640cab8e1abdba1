/*
 * Inserts lights through the toolbar's light menu, then checks the light object that lands under
 * ParentObj, its icons, and how the MainLightUI panel's fields, sliders and dropdowns map onto the
 * Light's settings. InsertLight opens the menu, clicks the type's button and returns the newest
 * object in ParentObj.parentObjList. Panel reaches a control by its path under the panel's
 * "Panel/Grid". Each test then edits one control and checks both the Light and the controls kept
 * in step with it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>A light inserted from the toolbar's light menu (LightOnDrag), its icons, and its settings in MainLightUI.</summary>
public class LightTests : EditorTest
{
    static GameObject InsertLight(string type)
    {
        Transform menu = Toolbar("MainLight_op");
        EventSystem.Click(menu.gameObject);
        EventSystem.Click(menu.Find("Image/" + type).gameObject);
        Runtime.Frame();
        // The new light is taken to be the last object that ParentObj registered.
        return ParentObj.parentObjList.Last();
    }

    static T Panel<T>(string path) where T : Component { return MainLightUI.Instance.transform.Find("Panel/Grid/" + path).GetComponent<T>(); }

    [Fact]
    public void PointButtonInsertsAPointLightUnderParentObjWhoseSettingsThePanelEdits()
    {
        GameObject lamp = InsertLight("Point");

        Assert.Same(ParentObj.Instance.transform, lamp.transform.parent);
        Assert.Equal("PanelLightObj", lamp.name);
        Light light = lamp.transform.Find("LightObj").GetComponent<Light>();
        Assert.Equal(LightType.Point, light.type);
        Assert.True(lamp.transform.Find("PointLight").gameObject.activeSelf);
        Assert.False(lamp.transform.Find("SpotLight").gameObject.activeSelf);
        Assert.False(Toolbar("MainLight_op/Image").gameObject.activeSelf);
        Assert.True(Inspector("MainLightUI").gameObject.activeSelf);
        Assert.True(Panel<Transform>("RangeText").gameObject.activeSelf);
        Assert.False(Panel<Transform>("SpotAngleText").gameObject.activeSelf);

        // A range of 5 gives the range sphere a scale of 11 on each axis.
        Panel<InputField>("RangeText/InputField").text = "5";
        Assert.Equal(5f, light.range);
        Assert.Equal(Vector3.one * 11f, lamp.transform.Find("Point").localScale);   // the range sphere
        // A slider value of 0.5 sets intensity 4, and the field beside the slider is updated to
        // "4".
        Panel<Slider>("IntensityText/IntensitySlider").value = 0.5f;
        Assert.Equal(4f, light.intensity);
        Assert.Equal("4", Panel<InputField>("IntensityText/IntensityInputField").text);
        // Dropdown index 2 means soft shadows, which also shows the shadow settings group.
        Panel<Dropdown>("ShadowTypeText/ShadowTypeDropdown").value = 2;
        Assert.Equal(LightShadows.Soft, light.shadows);
        Assert.True(Panel<Transform>("ShadowsType").gameObject.activeSelf);
        // Typing into the field moves the slider too: a near plane of 2 gives a slider value of
        // 0.2.
        Panel<InputField>("ShadowsType/NearPlaneText/NearPlaneInputField").text = "2";
        Assert.Equal(2f, light.shadowNearPlane);
        Assert.Equal(0.2f, Panel<Slider>("ShadowsType/NearPlaneText/NearPlaneSlider").value, 4);   // the slider goes to 10
        Assert.Equal("2", Panel<InputField>("ShadowsType/NearPlaneText/NearPlaneInputField").text);

        // Setting the type dropdown to index 2 through Player.Do makes the light a spot light.
        // This swaps the point icon for the spot icon and shows the spot angle row.
        Player.Do("set Canvas/AttributeUI/Mask/Grid/MainLightUI/MainLightUI/Panel/Grid/TypeText/TypeDropdown 2");
        Assert.Equal(LightType.Spot, light.type);
        Assert.True(lamp.transform.Find("SpotLight").gameObject.activeSelf);
        Assert.False(lamp.transform.Find("PointLight").gameObject.activeSelf);
        Assert.True(Panel<Transform>("SpotAngleText").gameObject.activeSelf);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void ClickingALightsIconSelectsTheLightShowingItsRangeAndClickingNothingHidesIt()
    {
        GameObject lamp = InsertLight("Point");
        Transform icon = lamp.transform.Find("PointLight"), camera = lightCamera.fc.transform;
        Assert.True(Quaternion.Angle(camera.rotation, icon.rotation) < 0.01f);   // MCamera turns the icon to the 3D camera
        // The icon scales with its distance from the camera, as 3 × distance / 50; for example, a
        // distance of 50 gives a scale of 3.
        Assert.Equal(3f * Vector3.Distance(camera.position, lamp.transform.position) / 50f, icon.localScale.x, 4);

        // Clicking the icon selects the light. This shows its range sphere, points the gizmo at it
        // and shows its settings.
        ClickAt(ScreenOf(icon.position));
        Assert.True(lamp.transform.Find("Point").gameObject.activeSelf);
        Assert.Same(lamp, GameObject.Find("transform").GetComponent<PosControl>().target_obj);
        Assert.True(Inspector("MainLightUI").gameObject.activeSelf);

        // A click 3 units below and to the left of the light misses the icon. The range sphere is
        // hidden and the gizmo's target becomes the object named "Cube", while the light panel
        // stays active.
        ClickAt(ScreenOf(lamp.transform.position + new Vector3(-3, -3, 0)));
        Assert.False(lamp.transform.Find("Point").gameObject.activeSelf);
        Assert.Equal("Cube", GameObject.Find("transform").GetComponent<PosControl>().target_obj.name);
        Assert.True(MainLightUI.Instance.gameObject.activeSelf);
        Assert.Empty(Runtime.Errors);
    }

    [Fact]
    public void SpotAngleNeverFallsToZero()
    {
        Light light = InsertLight("Spot").transform.Find("LightObj").GetComponent<Light>();
        Assert.True(Panel<Transform>("SpotAngleText").gameObject.activeSelf);

        // A slider value of 0.5 gives 89.5°. A slider value of 0 gives 1°, not 0°. Text that is
        // not a number leaves the angle at 1°, and the field is rewritten to "1".
        Panel<Slider>("SpotAngleText/SpotAngleSlider").value = 0.5f;
        Assert.Equal(89.5f, light.spotAngle);
        Panel<Slider>("SpotAngleText/SpotAngleSlider").value = 0f;
        Assert.Equal(1f, light.spotAngle);
        Panel<InputField>("SpotAngleText/SpotAngleInputField").text = "wide";
        Assert.Equal(1f, light.spotAngle);
        Assert.Equal("1", Panel<InputField>("SpotAngleText/SpotAngleInputField").text);
    }
}
