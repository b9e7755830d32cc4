/*
 * Pooled street built from sprites: at instantiate it registers its child parallax layers with the
 * race camera parallax, records their local positions, and generates blocks, ropes and signs under
 * its row components. Each Spawn moves it to a point, restores the recorded layer positions,
 * shifts each layer by its parallax offset at the center transform, and runs the signs; OnPush
 * stops the signs and hides the object. Generate and Clean are also editor buttons, so the
 * hierarchy can be rebuilt outside play mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using DALRITRO.Utilities;
using BitStrap;
using WunderCameraExtra;

public class KeleStreet : PoolRecyclable<KeleStreet>
{
		/// <summary>
		/// Filled by BuildSigns; RunSigns and StopSigns walk it on every spawn and push.
		/// </summary>
		private List<KeleStreetSign>             _signs = new List<KeleStreetSign>(16);

		[SerializeField]
		private Transform                        _center;

		[SerializeField]
		private KeleStreetDecorationPreset       _preset;



		private static readonly Vector3          kVector3Forward = Vector3.forward;



		private GameObject                       _gameObject;

		private Transform                        _transform;

		private WunderCameraParallaxLayer[]      _layers;

		private Vector3[]                        _layersPositions;



		public override void OnInstantiate()
		{
				base.OnInstantiate();

				this._gameObject = this.gameObject;
				this._transform  = this.transform;

				InitParallax();

				Generate();
		}


		public override void OnPush()
		{
				StopSigns();
				this._gameObject.SetActive(false);
		}


		public override void OnPop()
		{
				base.OnPop();

				this._gameObject.SetActive(true);
		}


		public void Spawn(Vector3 point)
		{
				this._transform.position = point;
				// Restoring first undoes the previous spawn's AdaptLayers shift, which adds to the
				// current position; without it offsets would pile up across reuses.
				RestoreLayersPositions();
				AdaptLayers();
				RunSigns();
		}

		[Button(ExecutionMode.Editor)]
		void Generate()
		{
				Clean();

				// Sorting groups are switched off while children are added and switched back on
				// after all three build steps.
				SortingGroup[] groups = this.GetComponentsInChildren<SortingGroup>();
				SetGroupsState(groups, false);
				
				BuildBlocks();
				BuildRopes();
				BuildSigns();

				SetGroupsState(groups, true);
		}


		void BuildBlocks()
		{
				float       minHeight = this._preset.rowMinHeight;

				KeleStreetRow[] rows  = this.GetComponentsInChildren<KeleStreetRow>();

				for (int i = 0, count = rows.Length; i < count; ++i)
				{
						// times caps each row at 50 blocks, so a zero sprite height or rowYOffset
						// cannot loop forever.
						int                 times = 50;
						float               height = 0;
						KeleStreetRow       row   = rows[i];
						Transform           rowTr = row.transform;
						Color               color = row.color;
						
						while(height < minHeight && times-- > 0)
						{
								GameObject blockGo   = new GameObject();
								var        renderer  = blockGo.AddComponent<SpriteRenderer>();
								var        blockTr   = blockGo.transform;
								var        sprite    = this._preset.blockSprite;
								var        spriteSz  = sprite.SpriteSize();

								Vector3 position     = Vector3.zero;
								// Height grows before the block is placed, so with sprite height
								// 2, rowYOffset 0.5 and rowMinHeight 3 blocks go to y 1, 2 and 3;
								// every block in a row shares the same x.
								height              += spriteSz.y * this._preset.rowYOffset;
								position.x           = spriteSz.x * this._preset.rowXOffset;
								position.y           = height;

								renderer.color       = color;
								renderer.sprite      = sprite;
								// Random flips make identical sprites look different.
								renderer.flipX       = RandomUtility.trueOrFalse;
								renderer.flipY       = RandomUtility.trueOrFalse;

								blockTr.SetParent(rowTr, false);
								blockTr.localPosition = position;
						}
				}
		}

		void BuildRopes()
		{
				var preset      = this._preset;
				var ropeSprite  = preset.ropeSprite;
				var rows        = this.GetComponentsInChildren<KeleStreetRopes>();

				for (int i = 0, rcnt = rows.Length; i < rcnt; ++i)
				{
						KeleStreetRopes rows_i  = rows[i];
						Transform       rowTr   = rows_i.transform;
						Color           color   = rows_i.color;
						int             count   = rows_i.count;

						// count is rolled once per row, while angle and height are random
						// properties read again for each rope, so every rope gets its own values.
						for (int j = 0; j < count; ++j)
						{
								GameObject    ropegObj     = new GameObject();
								float         angle        = rows_i.angle;
								Sprite        sprite       = ropeSprite;
								Vector3       pos          = Vector3.zero;
								SpriteRenderer renderer_j   = ropegObj.AddComponent<SpriteRenderer>();
								Transform      ropeTr_j     = ropegObj.transform;

								pos.y                       = rows_i.height;

								renderer_j.color            = color;
								renderer_j.sprite           = sprite;

								ropeTr_j.SetParent(rowTr, false);
								ropeTr_j.localPosition      = pos;
								ropeTr_j.localRotation      = Quaternion.AngleAxis(angle, kVector3Forward);
						}
				}
		}

		void BuildSigns()
		{
				float       minHeight = this._preset.rowMinHeight;

				KeleStreetRow[]         rows    = this.GetComponentsInChildren<KeleStreetRow>();
				
				KeleStreetSign          prefab  = this._preset.signPrefab;

				for (int i = 0, count = rows.Length; i < count; ++i)
				{
						KeleStreetRow   row         = rows[i];
						
						Transform       rowTr       = row.transform;
						
						Color           color       = row.color;

						float           blendFactor = row.signColorBlendFactor;
						
						// signCount is read once into cnt, while xOffset and height are rolled for
						// each sign.
						for (int j = 0, cnt = row.signCount; j < cnt; ++j)
						{
								var sign      = Object.Instantiate(prefab, rowTr);

								float xOffset = row.signXOffset;
								float height  = row.signHeight;
								
								Vector2 pos   = new Vector2(xOffset, height);
								
								// The last argument uses this row's cnt, so row 1 with 3 signs
								// passes 6, 8 and 10.
								sign.Init(pos, color, blendFactor, row.isOnTheRight, (i * cnt + j) * 2);
								
								this._signs.Add(sign);
						}
				}
		}


		void RunSigns()
		{
				for (int i = 0, cnt = this._signs.Count; i < cnt; ++i)
				{
						this._signs[i].Run();
				}
		}


		void StopSigns()
		{
				for (int i = 0, cnt = this._signs.Count; i < cnt; ++i)
				{
						this._signs[i].Stop();
				}
		}


		void AdaptLayers()
		{
			// Offsets come from the world x of _center, not from the spawn point.
			float center = this._center.position.x;

			for (int i = 0, cnt = this._layers.Length; i < cnt; ++i)
			{
				WunderCameraParallaxLayer         layer  = this._layers[i];
				
				Transform                         layerTr  = layer.transform;

				float                             offsetX  = layer.GetParallaxOffsetX(center);

				Vector3                           position = layerTr.position;

				position.x += offsetX;

				layerTr.position = position;
			}
		}


		void StoreLayersPositions()
		{
			int count = this._layers.Length;

			// Allocated here; RestoreLayersPositions indexes it in the same order as _layers.
			this._layersPositions			  = new Vector3[count];

			for (int i = 0; i < count; ++i)
			{
				this._layersPositions[i] = this._layers[i].transform.localPosition;
			}
		}


		void RestoreLayersPositions()
		{
			for (int i = 0, cnt = this._layers.Length; i < cnt; ++i)
			{
				this._layers[i].transform.localPosition = this._layersPositions[i];
			}
		}


		void InitParallax()
		{
			// Layers are added to the camera parallax once per instance, at instantiate, not on
			// each spawn.
			WunderCameraParallax parallax  = UnitySemiSingleton<BaseRaceManager>.I.cameraParallax;
			this._layers             = this.GetComponentsInChildren<WunderCameraParallaxLayer>();

			foreach(WunderCameraParallaxLayer   layer in this._layers)
			{
				parallax.Add(layer);
			}

			StoreLayersPositions();
		}

		[Button(ExecutionMode.Editor)]
		void Clean()
		{
				KeleStreetRow[] rows = this.GetComponentsInChildren<KeleStreetRow>();

				for (int i = 0, cnt_i = rows.Length; i < cnt_i; ++i)
				{
						Transform tr      = rows[i].transform;
						int       count   = tr.childCount;

						// Children are destroyed from last to first because DestroyImmediate
						// removes each one at once, which would shift the indices of later
						// children.
						for (int j = count - 1; j >= 0; --j)
						{
								Object.DestroyImmediate(tr.GetChild(j).gameObject);
						}
				}

				KeleStreetRopes[] ropes = this.GetComponentsInChildren<KeleStreetRopes>();

				for (int i = 0, cnt_i = ropes.Length; i < cnt_i; ++i)
				{
						Transform tr      = ropes[i].transform;
						int       count   = tr.childCount;
						
						for (int j = count - 1; j >= 0; --j)
						{
								Object.DestroyImmediate(tr.GetChild(j).gameObject);
						}
				}
		}


		/// <summary>
		/// Sets enabled on every given group.
		/// </summary>
		static void SetGroupsState(SortingGroup[] groups, bool state)
		{
				for (int i = 0, cnt = groups.Length; i < cnt; ++i)
				{
						groups[i].enabled = state;
				}
		}
}
