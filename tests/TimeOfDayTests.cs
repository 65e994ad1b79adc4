using UnityEngine;
using Xunit;

public class TimeOfDayTests
{
	[Theory]
	[InlineData(12f, 0f, 0f, 1f, 1f)]
	[InlineData(19f, 0f, 0.667f, 0.667f, 0.667f)]
	[InlineData(23f, 1f, 0f, 0f, 0.1f)]
	public void LightFogAndBlendsFollowTheHour(float hour, float dayNight, float dusk, float green, float intensity)
	{
		Engine.Unload();
		GameObject sky = new GameObject("Sky");
		Material material = new Material();
		sky.AddComponent<MeshRenderer>().materials = new[] { material };
		TimeOfDayController controller = sky.AddComponent<TimeOfDayController>();
		controller.mainLight = new GameObject("Light").AddComponent<Light>();
		controller.dayLightColour = new Color(1f, 1f, 1f, 1f);
		controller.duskLightColour = new Color(1f, 0.5f, 0f, 1f);
		controller.nightLightColour = new Color(0f, 0f, 0.2f, 1f);
		controller.dayLightIntensity = 1f;
		controller.duskLightIntensity = 0.5f;
		controller.nightLightIntensity = 0.1f;
		controller.timeOfDay = hour * 3600f;
		Engine.Load();
		Engine.Frame(0f);

		Assert.Equal(dayNight, material.GetFloat("_DayNightBlend"), 0.001f);
		Assert.Equal(dusk, material.GetFloat("_DuskBlend"), 0.001f);
		Assert.Equal(green, controller.mainLight.color.g, 0.001f);
		Assert.Equal(intensity, controller.mainLight.intensity, 0.001f);
		Assert.Equal(controller.mainLight.color, RenderSettings.fogColor);
		Assert.Equal(controller.mainLight.color, material.GetColor("_FogTint"));
	}
}
