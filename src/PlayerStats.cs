/*
 * Simulates the player's stats _Eda, _Water, _Power, _Health, _Moral and body temperature each
 * frame and mirrors them into PlayerStatsUI bars. Update writes the bars, runs Tick (skipped while
 * sleeping) to drain, cap and clamp the stats, then advances each timed condition (dizziness,
 * nausea, _Hromanie, head trauma, weakness) and the drug and rum effects. These feed back into
 * Tick as caps (the "Baff" values) or as offsets to the target temperature. The On* methods start
 * or renew a condition, usually lowering morale and calling _Player.SetPSS(-1) when it first
 * starts, and each condition ends when its timer runs out. Start must run before Update because it
 * resolves _Player, _WC, _UI and _FishEye.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

public class PlayerStats : MonoBehaviour
{
	
	/// <summary>
	/// Range only limits the Inspector slider; at runtime the end of Tick clamps these five stats
	/// to 0..100, while _Temp is moved toward a target and is not clamped.
	/// </summary>
	[Range(0, 100)]
	public float _Eda = 100;
	[Range(0, 100)]
	public float _Water = 100;
	[Range(0, 100)]
	public float _Power = 100;
	[Range(0, 100)]
	public float _Health = 100;
	[Range(0, 100)]
	public float _Moral = 100;
	[Range(30, 42)]
	public float _Temp = 36.6f;

	/// <summary>
	/// The Baff values are amounts taken off the top of a stat: Tick caps _Power at 100 minus
	/// EdaBaff, WaterBaff, _weaknessPowerBAFF and MoralBaff, and MoralBaff also lowers the _Eda and
	/// _Water caps.
	/// </summary>
	private float EdaBaff;
	private float WaterBaff;
	private float MoralBaff;
	/// <summary>
	/// Resampled in each Tick from _WC or from _Player._Palatka, depending on _Player._InPalatka.
	/// </summary>
	public float _WorldTemp;
	/// <summary>
	/// Grows while _WorldTemp is below -20 and drops to 0 otherwise; Tick subtracts it, less
	/// rumTemp, from the target body temperature.
	/// </summary>
	public float _FreezingTemp;
	private float _MoveTemp;

	private Player _Player;
	private WorldController _WC;
	private PlayerStatsUI _UI;
	/// <summary>
	/// Power spent while sprinting or through MinusPowerLocal, banked here and refunded to _Power
	/// at the same rate it is paid back out of this bank once the player slows down.
	/// </summary>
	private float PowerReturner;
	private float PowerMinusSumm;

	/// <summary>
	/// Shown only while _WorldTemp is 0 or below and the player is neither dead nor in water.
	/// </summary>
	public GameObject _Par;

	public SkinnedMeshRenderer _SM;

	/// <summary>
	/// A 0..1 value written to the "_Power" float of material slot 1 on _SM by the hand colour
	/// block in Update.
	/// </summary>
	private float _HandMatPower = 0;

	bool Antipyretic;
	private float AntipyreticOffTime = 300;
	private float AntipyreticDropMax = 6;
	float AntipyreticTemp;
	int AntipyreticCount;
	private float AntipyreticStartDelay = 5;
	bool Analgesic;
	private float AnalgesicOffTime = 120;
	float AnalgesicCount;
	private float AnalgesicStartDelay = 5;
	bool rum;
	private float rumStartDelay = 5;
	float rumTimeOff;
	int rumCount;
	float rumTemp;
	float rumDropTime = 0;

	/// <summary>
	/// A repeat dose while the drug is active raises the count, and from the second repeat on it
	/// starts nausea. Every dose resets the remaining time to 300 s, but the 5 s start delay
	/// restarts only when the drug was inactive.
	/// </summary>
	public void AntipyreticOn()
	{
		if (Antipyretic)
		{
			AntipyreticCount += 1;
			if (AntipyreticCount > 1 && AntipyreticOffTime > AntipyreticOffTime - 60)
				OnNausea();
		}

		AntipyreticOffTime = 300;
		if (!Antipyretic)
			AntipyreticStartDelay = 5;
		Antipyretic = true;
	}

	/// <summary>
	/// Once past its delay, AntipyreticTemp copies _weaknessTemp each frame, so the weakness fever
	/// cancels out of Tick's target. When the timer ends the flag clears, and the next frame zeroes
	/// both the offset and the dose count.
	/// </summary>
	private void AntipyreticUpdate()
	{
		if (Antipyretic)
		{
			if (AntipyreticStartDelay > 0)
			{
				AntipyreticStartDelay -= Time.deltaTime;
				return;
			}

			if (AntipyreticOffTime > 0)
			{
				AntipyreticOffTime -= Time.deltaTime;
				AntipyreticTemp = _weaknessTemp;
			}
			else if (Antipyretic)
				Antipyretic = false;
		}
		else
		{
			AntipyreticTemp = 0;
			AntipyreticCount = 0;
		}
	}

	public bool GetAnalgesic()
	{
		return Analgesic;
	}

	[Space]
	[Header("Events")]
	private Fisheye _FishEye;

	/// <summary>
	/// Follows the same dose rules as AntipyreticOn, but lasts 120 s; while active, Dizziness fades
	/// the fisheye instead of pulsing it.
	/// </summary>
	public void AnalgesicOn()
	{
		if (Analgesic)
		{
			AnalgesicCount += 1;
			if (AnalgesicCount > 1 && AnalgesicOffTime > AnalgesicOffTime - 60)
				OnNausea();
		}

		AnalgesicOffTime = 120;
		if (!Analgesic)
			AnalgesicStartDelay = 5;
		Analgesic = true;
	}

	/// <summary>
	/// Counts down the 5 s start delay, then the 120 s duration, then clears the flag.
	/// </summary>
	private void AnalgesicUpdate()
	{
		if (Analgesic)
		{
			if (AnalgesicStartDelay > 0)
			{
				AnalgesicStartDelay -= Time.deltaTime;
				return;
			}

			if (AnalgesicOffTime > 0)
			{
				AnalgesicOffTime -= Time.deltaTime;
			}
			else if (Analgesic)
				Analgesic = false;
		}
	}

	public bool get_rum()
	{
		return rum;
	}

	/// <summary>
	/// Each drink adds 60 s to the remaining time, so doses stack: two quick drinks leave about 120
	/// s, which puts rumTimeOff above 90 and raises the fall chance. The 5 s start delay restarts
	/// on every drink.
	/// </summary>
	public void RumOn()
	{
		rumDropTime = 0;
		if (rum)
		{
			rumCount += 1;
		}
		
		rumStartDelay = 5;
		rumTimeOff += 60;
		rum = true;
	}

	/// <summary>
	/// After the delay, rumTemp follows _FreezingTemp so the cold offset in Tick cancels out, and
	/// dizziness is renewed every frame.
	/// </summary>
	private void RumUpdate()
	{
		if (rum)
		{
			if (rumStartDelay > 0)
			{
				rumStartDelay -= Time.deltaTime;
				return;
			}

			rumTemp = _FreezingTemp;

			if (rumTimeOff > 0)
			{
				rumTimeOff -= Time.deltaTime;
				OnDizziness();

				// A roll every 5 s; Random.Range(0, 100) returns 0..99, so "> 50" passes for 49 of
				// the 100 values and "> 10" below passes for 89.
				if (rumTimeOff > 60 && rumTimeOff < 90)
				{
					rumDropTime += Time.deltaTime;
					if (rumDropTime > 5)
					{
						if (Random.Range(0, 100) > 50)
							_Player.OnRagDoll();
						rumDropTime = 0;
					}
				}

				if (rumTimeOff > 90)
				{
					rumDropTime += Time.deltaTime;
					if (rumDropTime > 5)
					{
						if (Random.Range(0, 100) > 10)
							_Player.OnRagDoll();
						rumDropTime = 0;
					}
				}
			}
			else
			{
				rumCount = 0;
				rum = false;
				rumTimeOff = 0;
			}
		}
		else
		{
			// Once the effect ends, the warmth fades at 1 degree per second instead of vanishing
			// at once.
			rumTemp = Mathf.MoveTowards(rumTemp, 0, Time.deltaTime);
		}
	}

	/// <summary>
	/// Reset to 10 s by every OnDizziness call, so a source that calls it every frame keeps the
	/// player dizzy until 10 s after the source stops.
	/// </summary>
	private float _dizzinessOffTime = 10;
	private bool _dizziness;
	private float _dizzinessK;
	private float _dizzinessFallTime;

	public bool GET_dizziness
	{
		get { return _dizziness; }
	}

	public void OnDizziness()
	{
		_dizzinessOffTime = 10;
		if (!_dizziness)
		{
			_dizziness = true;
			AddMoral(-5);
			_Player.SetPSS(-1);
		}
	}

	public void OffDizziness()
	{
		if (_dizziness)
			AddMoral(5);
		_dizziness = false;
	}

	/// <summary>
	/// While dizzy, the fisheye strength follows |sin(k)| * 0.4, with k wrapped into 0..π, which
	/// gives a pulse every π s (about 3.14 s) peaking at 0.4. Every 60 s of dizziness a "&gt; 95"
	/// roll makes the player ragdoll 4 times in 100. After the timer runs out, the strengths ease
	/// to 0 at 1 per second, and the effect is disabled only when both reach 0.
	/// </summary>
	private void Dizziness()
	{
		if (_dizziness)
		{
			if (!_FishEye.isActiveAndEnabled)
				_FishEye.enabled = true;
			_dizzinessK += Time.deltaTime;
			if (!Analgesic)
			{
				_FishEye.strengthX = Mathf.Abs(Mathf.Sin(_dizzinessK)) * 0.4f;
				_FishEye.strengthY = Mathf.Abs(Mathf.Sin(_dizzinessK)) * 0.4f;
			}
			else
			{
				_FishEye.strengthX = Mathf.MoveTowards(_FishEye.strengthX, 0, Time.deltaTime);
				_FishEye.strengthY = Mathf.MoveTowards(_FishEye.strengthY, 0, Time.deltaTime);
			}

			if (_dizzinessK > Mathf.PI)
				_dizzinessK -= Mathf.PI;
			
			_dizzinessFallTime += Time.deltaTime;
			if (_dizzinessFallTime > 60)
			{
				if (Random.Range(0, 100) > 95)
					_Player.OnRagDoll();
				_dizzinessFallTime = 0;
			}

			if (_dizzinessOffTime > 0)
				_dizzinessOffTime -= Time.deltaTime;
			else
				OffDizziness();
		}
		else
		{
			if (_FishEye.isActiveAndEnabled && _dizzinessOffTime <= 0)
			{
				_FishEye.strengthX = Mathf.MoveTowards(_FishEye.strengthX, 0, Time.deltaTime);
				_FishEye.strengthY = Mathf.MoveTowards(_FishEye.strengthY, 0, Time.deltaTime);

				if (_FishEye.strengthX == 0 && _FishEye.strengthY == 0)
					_FishEye.enabled = false;
				_dizzinessK = 0;
			}
		}
	}

	/// <summary>
	/// While nausea is on, _nauseaBAFF of 40 lowers the _Eda cap in Tick to 100 - MoralBaff - 40.
	/// </summary>
	private float _nauseaOffTime = 360;
	private bool _nausea;
	private float _nauseaBAFF;

	public bool GET_nausea
	{
		get { return _nausea; }
	}

	/// <summary>
	/// Every call renews the full 360 s; the morale and SetPSS cost applies only when nausea was
	/// off.
	/// </summary>
	public void OnNausea()
	{
		_nauseaOffTime = 360;
		if (!_nausea)
		{
			_nausea = true;
			AddMoral(-5);
			_Player.SetPSS(-1);
		}
	}

	public void OffNausea()
	{
		if (_nausea)
			AddMoral(5);
		_nausea = false;
	}

	/// <summary>
	/// The nausea timer counts down while the flag is set; when it runs out nausea ends and the
	/// appetite penalty is cleared.
	/// </summary>
	private void Nausea()
	{
		if (_nausea)
		{
			// This is set on every frame, so the cap holds for as long as the flag is on.
			_nauseaBAFF = 40;
			if (_nauseaOffTime > 0)
				_nauseaOffTime -= Time.deltaTime;
			
			if (_nauseaOffTime <= 0)
			{
				_nauseaBAFF = 0;
				_nausea = false;
			}
		}
	}

	private float hromanieOffTime = 720;
	private bool _headTrauma;

	/// <summary>
	/// Only the first call while _Player._Hromanie is false has any effect: 20 health (which costs
	/// a further 5 morale through AddHealth), 5 morale and a 720 s timer. Later calls neither stack
	/// nor renew the timer.
	/// </summary>
	public void OnHromanie()
	{
		if (!_Player._Hromanie)
		{
			_Player._Hromanie = true;
			AddHealth(-20);
			hromanieOffTime = 720;
			AddMoral(-5);
			_Player.SetPSS(-1);
		}
	}

	/// <summary>
	/// Counts down the 720 s and gives back 5 morale when the flag clears.
	/// </summary>
	private void Hromanie()
	{
		if (_Player._Hromanie)
		{
			if (hromanieOffTime > 0)
				hromanieOffTime -= Time.deltaTime;

			if (hromanieOffTime <= 0 && _Player._Hromanie)
			{
				_Player._Hromanie = false;
				AddMoral(5);
			}
		}
	}

	private float _headTraumaOffTime = 720;

	public bool GET_headTrauma
	{
		get { return _headTrauma; }
	}

	/// <summary>
	/// Unlike most On* methods, every call deals 40 health and 10 morale in all (5 through
	/// AddHealth) and resets the 720 s timer; only SetPSS is limited to the first call.
	/// </summary>
	public void OnHeadTrauma()
	{
		if (!_headTrauma)
		{
			_Player.SetPSS(-1);
		}
		_headTraumaOffTime = 720;
		_headTrauma = true;
		AddHealth(-40);
		AddMoral(-5);
	}

	float HTtimer1;
	float HTtimer2;
	float HTtimer3;
	float HTtimerMain = 1;

	/// <summary>
	/// While the timer runs, dizziness and nausea are renewed every frame, so they outlast the
	/// trauma by their own 10 s and 360 s timers. Each time HTtimerMain counts 1 s down, HTtimer1
	/// plays a double flash: 0.099 at the start, 0 from 0.1 s, 0.099 from 0.2 s, then 0 and a reset
	/// after 0.3 s. That is about one flash pair every 1.3 s.
	/// </summary>
	private void HeadTrauma()
	{
		if (_headTrauma)
		{
			if (_headTraumaOffTime > 0)
			{
				_headTraumaOffTime -= Time.deltaTime;
				OnDizziness();
				OnNausea();

				HTtimerMain -= Time.deltaTime;
				if (HTtimerMain < 0)
				{
					if (HTtimer1 == 0)
						_Player._PlayerEffectsController._vignetteHeadTrauma = 0.099f;

					HTtimer1 += Time.deltaTime;
					if (HTtimer1 < 0.2f && HTtimer1 > 0.1f)
						_Player._PlayerEffectsController._vignetteHeadTrauma = 0;

					if (HTtimer1 > 0.2f)
						_Player._PlayerEffectsController._vignetteHeadTrauma = 0.099f;

					if (HTtimer1 > 0.3f)
					{
						_Player._PlayerEffectsController._vignetteHeadTrauma = 0;
						HTtimer1 = 0;
						HTtimerMain = 1;
					}
				}
			}
			if (_headTraumaOffTime <= 0)
			{
				if (_headTrauma)
					AddMoral(5);
				_headTrauma = false;
			}
		}
	}

	private float _weaknessOffTime = 300;
	private float _weaknessPowerBAFF;
	private float _weaknessTemp;
	private bool _weakness;

	/// <summary>
	/// This does not reset _weaknessOffTime, so a repeat call leaves the current countdown running.
	/// </summary>
	public void OnWeakness()
	{
		if (!_weakness)
		{
			AddMoral(-5);
			_Player.SetPSS(-1);
		}

		_weakness = true;
	}

	public void OffWeakness()
	{
		if (_weakness)
			AddMoral(5);
		_weakness = false;
		_weaknessOffTime = 300;
		_weaknessPowerBAFF = 0;
	}

	/// <summary>
	/// While weak, the _Power cap drops by 30 and _weaknessTemp climbs toward 6 at 1 per second,
	/// raising Tick's target to 42.6. Because _Temp moves at 0.05 degrees per second, it takes
	/// about 120 s to get there from 36.6. The 300 s timer is held full while _Eda &lt; 30, _Water
	/// &lt; 30 or _Health &lt; 20, so weakness ends 300 s after all three recover.
	/// </summary>
	public void Weakness()
	{
		if (_weakness)
		{
			_weaknessPowerBAFF = 30;
			_weaknessTemp = Mathf.MoveTowards(_weaknessTemp, 6, Time.deltaTime);

			if (_weaknessOffTime > 0)
				_weaknessOffTime -= Time.deltaTime;
			if (_Eda < 30 || _Water < 30 || _Health < 20)
				_weaknessOffTime = 300;
			if (_weaknessOffTime <= 0)
			{
				if (_weakness)
					AddMoral(5);
				_weakness = false;
				_weaknessOffTime = 300;
				_weaknessPowerBAFF = 0;
			}
		}
		else
		{
			_weaknessTemp = Mathf.MoveTowards(_weaknessTemp, 0, Time.deltaTime);
		}
	}

	/// <summary>
	/// Seconds spent with _Temp below 34; past 120 s, Update calls OnWeakness every frame.
	/// </summary>
	private float _weaknessCOLD;

	/// <summary>
	/// _UI is taken from the GameObject of _Player._Inventory, and _FishEye from _Player's effects
	/// controller.
	/// </summary>
	private void Start()
	{
		_WC = FindObjectOfType<WorldController>();
		_Player = GetComponent<Player>();
		_UI = _Player._Inventory.gameObject.GetComponent<PlayerStatsUI>();

		_FishEye = _Player._PlayerEffectsController._FishEye;

		_SM.materials[1] = new Material(_SM.sharedMaterials[1]);
		_SM.materials[1].SetFloat("_Power", _HandMatPower);
	}

	/// <summary>
	/// The bars are written before Tick, so they show last frame's values. The temperature bar maps
	/// 30..42 to 0..1; for example, 36.6 gives 0.55.
	/// </summary>
	private void Update()
	{
		_UI._Eda.fillAmount = _Eda / 100;
		_UI._Water.fillAmount = _Water / 100;
		_UI._Power.fillAmount = _Power / 100;
		_UI._Health.fillAmount = _Health / 100;
		_UI._Moral.fillAmount = _Moral / 100;
		_UI._Temp.fillAmount = (_Temp - 30) / 12;
		_UI._TempT.text = _Temp.ToString("00.0");

		_UI._PowerBaff.fillAmount = (EdaBaff + WaterBaff + _weaknessPowerBAFF + MoralBaff) / 100;
		_UI._EdaBaff.fillAmount = (MoralBaff + _nauseaBAFF) / 100;
		_UI._WaterBaff.fillAmount = MoralBaff / 100;

		// Only Tick pauses during sleep; the condition, drug and rum timers keep running.
		if (!_Player._IsSleep)
			Tick();
		Dizziness();
		Nausea();

		Hromanie();
		HeadTrauma();
		Weakness();

		AntipyreticUpdate();

		AnalgesicUpdate();

		RumUpdate();

		PlayerStatsEventUpdate();
		
		// The _IsFaint check keeps CallFaint from repeating every frame while _Power stays at or
		// below 1.
		if (_Power <= 1 && !_Player._IsFaint)
			_Player.CallFaint();

		if (_Temp < 34)
		{
			if (_weaknessCOLD <= 120)
				_weaknessCOLD += Time.deltaTime;
			else
				OnWeakness();
		}
		else
			_weaknessCOLD = 0;

		if (_Temp > 41)
			OnDizziness();

		//Менение цвета рук
		if (_Temp < 35.5f)
		{
			if (_HandMatPower != 1 || _Temp > 34.5f)
			{
				// Tint grows by 1 for each degree below 35.5, for example 35.0 gives 0.5; once it
				// reaches 1 it stops updating until the temperature is back above 34.5.
				_HandMatPower = Mathf.Clamp(35.5f - _Temp, 0, 1);
				_SM.materials[1].SetFloat("_Power", _HandMatPower);
			}
		}
		else if (_HandMatPower != 0)
		{
			// Above 35.5 the tint fades out at 1 per second instead of snapping to 0.
			_HandMatPower = Mathf.MoveTowards(_HandMatPower, 0, Time.deltaTime);
			_SM.materials[1].SetFloat("_Power", _HandMatPower);
		}
	}

	public void Tick()
	{
		if (!_Player._InPalatka)
			_WorldTemp = _WC._Temp;
		else
			_WorldTemp = _Player._Palatka._Temp;

		if (_WorldTemp > 0 || _Player._Dead || _Player.get_inwater())
		{
			if (_Par.activeSelf)
				_Par.SetActive(false);
		}
		else
		{
			if (!_Par.activeSelf)
				_Par.SetActive(true);
		}


		// _Eda drains 1 point per 7.2 s (full to empty in 720 s) and _Water 1 per 4.8 s (480 s).
		// Each is then clamped under a cap lowered by MoralBaff and, for _Eda, by nausea.
		_Eda -= Time.deltaTime / 7.2f;
		_Eda = Mathf.Clamp(_Eda, 0, 100 - MoralBaff - _nauseaBAFF);

		_Water -= Time.deltaTime / 4.8f;
		_Water = Mathf.Clamp(_Water, 0, 100 - MoralBaff);


		// The base drain is 1/7.2 per second, and low health, low _Eda and low _Water each add to
		// it. With all three low it is about 0.139 + 0.185 + 0.079 + 0.079 ≈ 0.48 per second.
		PowerMinusSumm = Time.deltaTime / 7.2f;

		if (_Health > 20)
			_Player._PlayerEffectsController._vignetteHealth = 0;
		else
		{
			PowerMinusSumm += Time.deltaTime / 5.4f;
			HealthVin();
		}

		if (_Eda < 20)
			PowerMinusSumm += Time.deltaTime / 12.6f;
		if (_Water < 20)
			PowerMinusSumm += Time.deltaTime / 12.6f;

		_Power -= PowerMinusSumm;
		// For example, MoralBaff 30 plus _weaknessPowerBAFF 30 caps _Power at 40.
		_Power = Mathf.Clamp(_Power, 0, 100 - EdaBaff - WaterBaff - _weaknessPowerBAFF -MoralBaff);


		// EdaBaff moves toward 40, and WaterBaff below toward 50, at 1 per second while the stat
		// is empty, and back toward 0 once it is positive.
		if (_Eda <= 0)
			EdaBaff = Mathf.MoveTowards(EdaBaff, 40, Time.deltaTime);
		else
			EdaBaff = Mathf.MoveTowards(EdaBaff, 0, Time.deltaTime);

		if (_Water <= 0)
			WaterBaff = Mathf.MoveTowards(WaterBaff, 50, Time.deltaTime);
		else
			WaterBaff = Mathf.MoveTowards(WaterBaff, 0, Time.deltaTime);

		//------- Баф от морали
		MoralBaff = Mathf.Clamp(100 - _Moral, 0, 30);

		// _FreezingTemp rises 1 per 150 s in the tent, 1 per 120 s when _WC.WeatherSet is below 3,
		// and otherwise 1 per 70 s.
		if (_WorldTemp < -20)
		{
			if (_Player._InPalatka)
				_FreezingTemp += Time.deltaTime / 150;
			else if (_WC.WeatherSet < 3)
				_FreezingTemp += Time.deltaTime / 120;
			else
				_FreezingTemp += Time.deltaTime / 70;
		}
		else
			_FreezingTemp = 0;

		// Adds 0.6 of warmth while _Player._Kopaet is set or speed exceeds 3, but only if the body
		// is below 36.6.
		if (_Player._Kopaet || _Player._MoveController.SpeedMagnitude > 3)
		{
			if (_Temp < 36.6)
				_MoveTemp = 0.6f;
			else
				_MoveTemp = 0;
		}
		else
			_MoveTemp = 0;

		// _Temp approaches its target at 0.05 degrees per second. For example, 600 s outdoors
		// below -20 with WeatherSet under 3 gives _FreezingTemp 5 and a target of 31.6, so _Temp
		// falls from 36.6 below 34 in about 52 s.
		_Temp = Mathf.MoveTowards(_Temp, 36.6f + _weaknessTemp - AntipyreticTemp - (_FreezingTemp - rumTemp) + _MoveTemp, Time.deltaTime * 0.05f);

		// Each condition here costs 1 health per 3 s, and they stack.
		if (_Temp > 39 || _Temp < 33)
			_Health -= Time.deltaTime / 3;

		if (_Water <= 0)
			_Health -= Time.deltaTime / 3;
		if (_Eda <= 0)
			_Health -= Time.deltaTime / 3;

		if (_Eda < 10 || _Water < 10)
			OnDizziness();

		if (_Health <= 0)
			_Player._Dead = true;

		// Above speed 3, power drains an extra 2 per second and the same amount is banked. Between
		// 1.5 and 3, or while digging, the bank refunds 1 per second; slower than that it refunds
		// 2 per second until the bank is empty.
		if (_Player._MoveController.SpeedMagnitude > 1.5f || _Player._Kopaet)
		{
			if (_Player._MoveController.SpeedMagnitude > 3)
			{
				PowerReturner += Time.deltaTime / 0.5f;
				_Power -= Time.deltaTime / 0.5f;
			}
			else
			{
				if (PowerReturner > 0)
				{
					PowerReturner -= Time.deltaTime;
					_Power += Time.deltaTime;
				}
			}
		}
		else
		{
			if (PowerReturner > 0)
			{
				PowerReturner -= Time.deltaTime * 2;
				_Power += Time.deltaTime * 2;
			}
		}


		// _Power is clamped only to 0..100 here, so a refund can exceed the Baff cap until the
		// next Tick's cap clamp.
		_Eda = Mathf.Clamp(_Eda, 0, 100);
		_Water = Mathf.Clamp(_Water, 0, 100);
		_Power = Mathf.Clamp(_Power, 0, 100);
		_Moral = Mathf.Clamp(_Moral, 0, 100);
		_Health = Mathf.Clamp(_Health, 0, 100);
	}

	/// <summary>
	/// This is unclamped; the next Tick pulls the value back under its cap unless the player is
	/// asleep.
	/// </summary>
	public void AddEda(float value)
	{
		_Eda += value;
	}

	public void AddWater(float value)
	{
		_Water += value;
	}

	public void AddPower(float value)
	{
		// This cap leaves out _weaknessPowerBAFF and MoralBaff; Tick applies the full cap on its
		// next run.
		_Power = Mathf.Clamp(_Power + value, 0, 100 - EdaBaff - WaterBaff);
	}

	public void MinusPowerLocal(float value)
	{
		// Power spent here is refunded later through PowerReturner, whereas MinusPower removes it
		// for good.
		PowerReturner += value;
		_Power -= value;
	}

	public void MinusPower(float value)
	{
		_Power -= value;
	}

	public void AddMoral(float value)
	{
		_Moral += value;
	}

	public void AddHealth(float value)
	{
		_Health += value;
		// Any negative amount costs 5 morale, whatever its size.
		if (value < 0)
			AddMoral(-5);
	}

	float HVtimerMain;
	float HVtimer1;

	private void HealthVin()
	{
		// Once a second the vignette flashes twice, on its own timer, for as long as health is low.
		{
			// HVtimerMain starts at 0, so the first flash begins on the first low-health frame.
			HVtimerMain -= Time.deltaTime;

			if (HVtimerMain < 0)
			{
				if (HVtimer1 == 0)
					_Player._PlayerEffectsController._vignetteHealth = 0.099f;

				HVtimer1 += Time.deltaTime;
				if (HVtimer1 < 0.2f && HVtimer1 > 0.1f)
					_Player._PlayerEffectsController._vignetteHealth = 0;

				if (HVtimer1 > 0.2f)
					_Player._PlayerEffectsController._vignetteHealth = 0.099f;

				if (HVtimer1 > 0.3f)
				{
					_Player._PlayerEffectsController._vignetteHealth = 0;
					HVtimer1 = 0;
					HVtimerMain = 1;
				}
			}
		}
	}

	/// <summary>
	/// Slots 0..6 of _StatsEventItemsList show dizziness, nausea, _Player._Hromanie, head trauma,
	/// weakness, Antipyretic and Analgesic, so the list needs at least 7 entries. Rum has no slot.
	/// SetActive is called only when the shown state differs from the flag.
	/// </summary>
	private void PlayerStatsEventUpdate()
	{
		if (_UI._StatsEventItemsList != null)
		{
			//0
			if (_dizziness)
			{
				if (!_UI._StatsEventItemsList[0].gameObject.activeSelf)
					_UI._StatsEventItemsList[0].gameObject.SetActive(true);
			}
			else
			{
				if (_UI._StatsEventItemsList[0].gameObject.activeSelf)
					_UI._StatsEventItemsList[0].gameObject.SetActive(false);
			}
			//1
			if (_nausea)
			{
				if (!_UI._StatsEventItemsList[1].gameObject.activeSelf)
					_UI._StatsEventItemsList[1].gameObject.SetActive(true);
			}
			else
			{
				if (_UI._StatsEventItemsList[1].gameObject.activeSelf)
					_UI._StatsEventItemsList[1].gameObject.SetActive(false);
			}
			//2
			if (_Player._Hromanie)
			{
				if (!_UI._StatsEventItemsList[2].gameObject.activeSelf)
					_UI._StatsEventItemsList[2].gameObject.SetActive(true);
			}
			else
			{
				if (_UI._StatsEventItemsList[2].gameObject.activeSelf)
					_UI._StatsEventItemsList[2].gameObject.SetActive(false);
			}
			//3
			if (_headTrauma)
			{
				if (!_UI._StatsEventItemsList[3].gameObject.activeSelf)
					_UI._StatsEventItemsList[3].gameObject.SetActive(true);
			}
			else
			{
				if (_UI._StatsEventItemsList[3].gameObject.activeSelf)
					_UI._StatsEventItemsList[3].gameObject.SetActive(false);
			}
			//4
			if (_weakness)
			{
				if (!_UI._StatsEventItemsList[4].gameObject.activeSelf)
					_UI._StatsEventItemsList[4].gameObject.SetActive(true);
			}
			else
			{
				if (_UI._StatsEventItemsList[4].gameObject.activeSelf)
					_UI._StatsEventItemsList[4].gameObject.SetActive(false);
			}
			//5
			if (Antipyretic)
			{
				if (!_UI._StatsEventItemsList[5].gameObject.activeSelf)
					_UI._StatsEventItemsList[5].gameObject.SetActive(true);
			}
			else
			{
				if (_UI._StatsEventItemsList[5].gameObject.activeSelf)
					_UI._StatsEventItemsList[5].gameObject.SetActive(false);
			}
			//6
			if (Analgesic)
			{
				if (!_UI._StatsEventItemsList[6].gameObject.activeSelf)
					_UI._StatsEventItemsList[6].gameObject.SetActive(true);
			}
			else
			{
				if (_UI._StatsEventItemsList[6].gameObject.activeSelf)
					_UI._StatsEventItemsList[6].gameObject.SetActive(false);
			}
		}
	}
}
