/*
 * Sets the clock to an hour given in seconds, lets one short step pass and checks the sky blends
 * and the light's green and intensity. It also checks that the fog and the sky's fog tint take the
 * light colour, across noon, 19:00 and 23:00.
 */
using UnityEngine;
using Xunit;

public class TimeOfDayTests : Play
{
	[Theory]
	[InlineData(12f, 0f, 0f, 0.95f, 1f)]
	[InlineData(19f, 0f, 0.667f, 0.617f, 0.667f)]
	[InlineData(23f, 1f, 0f, 0.1f, 0.1f)]
	public void LightFogAndBlendsFollowTheHour(float hour, float dayNight, float dusk, float green, float intensity)
	{
		TimeOfDayController clock = scene.timeOfDay;
		clock.timeOfDay = hour * 3600f;
		host.Run("wait 0.02");
		Material sky = clock.GetComponent<MeshRenderer>().materials[0];

		Assert.Equal(dayNight, sky.GetFloat("_DayNightBlend"), 0.001f);
		Assert.Equal(dusk, sky.GetFloat("_DuskBlend"), 0.001f);
		Assert.Equal(green, clock.mainLight.color.g, 0.001f);
		Assert.Equal(intensity, clock.mainLight.intensity, 0.001f);
		Assert.Equal(clock.mainLight.color, RenderSettings.fogColor);
		Assert.Equal(clock.mainLight.color, sky.GetColor("_FogTint"));
	}
}
