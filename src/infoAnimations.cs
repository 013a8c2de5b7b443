/*
 * Describes sprite-sheet animations as textures that hold entities, each with named clips whose
 * frames are UV offsets into the sheet. StartInit registers this instance, or the one assigned in
 * _use, as the static source; until then Get and InfoGetIndex return null. InfoGetIndex resolves
 * texture, entity and clip names to indexes, and Get returns the clip at those indexes, so callers
 * can resolve names once and look clips up by index afterwards. The context-menu action
 * UpdateInfoFrames fills in one entity's tiling and frame offsets from pixel sizes and start
 * coordinates. The frames property then selects which of those frames are played.
 */
using UnityEngine;

public class infoAnimations : MonoBehaviour {

    public enum TypePlaying
    {
        Once = 0,
		Loop = 1,
		PingPong = 2
    }
    [System.Serializable]
    public class specificationAnimations
    {
        public string nameAnimation = "MyName";
        public Texture2D myTexAnim;
        public infoEntityAnimation[] listEntityAnim;
        public int TexturePixelWidth = 1024;
        public int TexturePixelHeight = 1024;
    }
    [System.Serializable]
    public class infoEntityAnimation
    {
        public string name = "Entity";
        
        public int countAnimations = 3;
        public int pixelWidthFrame = 96;
        public int pixelHeightFrame = 96;
        public InfoOneAnimation[] listAnim;
    }
    [System.Serializable]
    public class InfoOneAnimation
    {
        public TypePlaying typePlaying = TypePlaying.Loop;   
 
        public string name = "LeftUp";
        public bool playAllFrame = true;
        public bool playIntervalFrame;
        public Frame[] listFrame;
        public int playFramesInSecond = 24;
        float _delay = -1;
        public int countFrameRow = 5;
        public int countAllFrame = 10;
        public int startPixelY		= -1;
        public int startPixelX		= -1;
        public int playStartIndex	= -1;
        public int playEndIndex		= -1;
        public Vector2 Tiling = Vector2.zero;

	/// <summary>
	/// Computed once from playFramesInSecond and cached, so 24 fps gives about 0.0417 s per frame;
	/// a later change to the rate does not update it.
	/// </summary>
	public float delay
		{
			get{
				if(_delay< 0)
					_delay = 1f/playFramesInSecond;
				return _delay;
			}
		}

        /// <summary>
        /// True for both Loop and PingPong.
        /// </summary>
        public bool loop
        {
            get
            {
                return (typePlaying != TypePlaying.Once);
            }
        }

        public bool pingpong
        {
            get
            {
                return (typePlaying == TypePlaying.PingPong);
            }
        }

        /// <summary>
        /// There are three modes. The first returns all frames. The second copies the inclusive
        /// range playStartIndex..playEndIndex, so 2..5 gives four frames; it returns null when the
        /// range is unset or not increasing. The third returns every frame among the first
        /// countAllFrame that is not marked Hide.
        /// </summary>
        public Frame[] frames
        {
            get
            {


                if (playAllFrame)
                    return listFrame;
                else
                    if (playIntervalFrame)
                {
                    if (playStartIndex > -1 && playEndIndex > -1 && playEndIndex > playStartIndex)
                    {
                        int l = playEndIndex - playStartIndex + 1;
                        Frame[] t = new Frame[l];
                        System.Array.Copy(listFrame, playStartIndex, t, 0, l);
                        return t;
                    }
                }
                else
                {
                    // The result grows by one slot for each visible frame, so its length equals
                    // the number of frames not hidden.
                    int l = 0;
                    Frame[] pict = new Frame[l];

                    for (int i = 0; i < countAllFrame; i++)
                    {
                        if (!listFrame[i].Hide)
                        {
                            l++;
                            System.Array.Resize<Frame>(ref pict, l);
                            pict[l - 1] = listFrame[i];
                        }
                    }

                    return pict;
                }

                return null;
            }
        }

        /// <summary>
        /// value 0 keeps the base rate, while value 0.5 halves the effective rate, giving 1/12 s
        /// per frame at 24 fps.
        /// </summary>
        public float changedelay(float value)
        {
           return 1f / (playFramesInSecond * (1f - value));
        }
    }

    [System.Serializable]
    public class Frame
    {
        public bool Hide;
        public string nameFrame = "0 Frame";
		public Vector2 Offset = Vector2.zero;
    }

    static infoAnimations use = null;

    public static string[] listNamesBasicAnimations = new string[] { "Die", "AttacsDownLeft", "AttacsUpLeft", "MovedDownLeft", "MovedUpLeft", "MovedDown", "MovedLeft", "MovedUp", "Moved", "Attack" };

    public void StartInit()
    {
       // A serialized reference takes precedence over this component, so the static lookups can be
       // pointed at another instance.
       use = (_use != null)? _use : this;
    }

    [SerializeField]
    infoAnimations _use;
    
    public int IndexAnimationList;

    [SerializeField]
    specificationAnimations[] listAnimations = new specificationAnimations[1];

    public int IndexEntity = 2;


    public static InfoOneAnimation Get(int mIndexTexture, int mIndexEntity, int mIndexAnim)
    {
        return (use != null) ? use._Get(mIndexTexture, mIndexEntity, mIndexAnim) : null;
    }

    public static int[] InfoGetIndex(string type, string entety)
    {
        return (use != null) ? use._InfoGetIndex(type, entety) : null;
    }

    /// <summary>
    /// Needs StartInit to have run; index selects the texture entry directly.
    /// </summary>
    public static Texture2D GetTexture(int index)
    {
        return use.listAnimations[index].myTexAnim;
    }

    /// <summary>
    /// Searches textures in order and returns {texture, entity, clip} for the first entity with the
    /// matching name that has a clip of the given name among its compared clips; returns null when
    /// nothing matches.
    /// </summary>
    int[] _InfoGetIndex(string entity, string subanimentity)
    {
        int[] result = null;

        int c = listAnimations.Length;
        
        for (int t = 0; t < c; t++)
        {
            int g = listAnimations[t].listEntityAnim.Length;

            for (int h = 0; h < g; h++)
            {
                result = new int[] { t, h, -1 };                

                if (listAnimations[t].listEntityAnim[h].name.Equals(entity))
                {
                    // Only clips within both the declared countAnimations and the actual array
                    // length are compared.
                    int d = Mathf.Min(listAnimations[t].listEntityAnim[h].countAnimations, listAnimations[t].listEntityAnim[h].listAnim.Length);

                    for (int k = 0; k < d; k++)
                    {
                        if (listAnimations[t].listEntityAnim[h].listAnim[k].name.Equals(subanimentity))
                        {
                            result[2] = k;
                            return result;
                        }

                    }

                }
            }
        }
        return null;
    }

    InfoOneAnimation _Get(int mIndexTexture, int mIndexEntity, int mIndexAnim)
    {
        return listAnimations[mIndexTexture].listEntityAnim[mIndexEntity].listAnim[mIndexAnim];
    }

    /// <summary>
    /// Rebuilds frame data only for the entity at IndexEntity of the texture entry at
    /// IndexAnimationList; every other entity is left as it is.
    /// </summary>
    [ContextMenu("Обновить информация о фреймах,анимации и т.д")]
    void UpdateInfoFrames()
    {
        int g = (listAnimations != null) ? listAnimations.Length : 0;
        
        if (g == 0)
        {
            Debug.LogWarning("Список анимации пустой");
        }

        int k = IndexAnimationList;

        if (listAnimations[k].myTexAnim != null)
        {
            int f = (listAnimations[k].listEntityAnim != null) ? listAnimations[k].listEntityAnim.Length : 0;

            if (f > 0)
            {
                int textureWidth = listAnimations[k].TexturePixelWidth;
                int textureHeight = listAnimations[k].TexturePixelHeight;

                int c = IndexEntity;
                infoEntityAnimation inf = listAnimations[k].listEntityAnim[c];

                // countAnimations is reset to the actual clip count before the loop.
                inf.countAnimations = (inf.listAnim != null) ? inf.listAnim.Length : 0;

                int pixelFrameH = inf.pixelHeightFrame;
                int pixelFrameW = inf.pixelWidthFrame;

                if (inf.countAnimations > 0)
                {
                    for (int t = 0; t < inf.countAnimations; t++)
				    {
					    InfoOneAnimation OneAnim = inf.listAnim[t];

					    if (OneAnim.startPixelX > -1 && OneAnim.startPixelY > -1)
					    {
						    if (OneAnim.countAllFrame > 0)
						    {
							    OneAnim.listFrame = new Frame[OneAnim.countAllFrame];

							    // Tiling is the frame size as a fraction of the sheet, so 96-pixel
							    // frames on a 1024 sheet give 0.09375 per axis.
							    OneAnim.Tiling.x = ((float)pixelFrameW)/textureWidth;
							    OneAnim.Tiling.y = ((float)pixelFrameH)/textureHeight;

							// The start X is moved back one frame width because the loop adds a
							// width before it writes each frame, so the first frame lands at
							// startPixelX / textureWidth.
							float startOffsetY = OneAnim.startPixelY*1f/textureHeight;
							float startOffsetX = OneAnim.startPixelX*1f/textureWidth - OneAnim.Tiling.x;
							float lastOffsetX  = startOffsetX;
							
							int count = 0;
							// currentFrame starts at the start frame's column counted from 1. For
							// example, startPixelX 192 with 96-pixel frames on a 1024 sheet gives
							// 2, so with countFrameRow 5 the first row yields three frames before
							// wrapping.
							int currentFrame = Mathf.RoundToInt(startOffsetX*textureWidth/inf.pixelWidthFrame)+1;
							
							// A one-frame row starts its counter at 0 and returns X to the start
							// column on each wrap, which produces a vertical strip.
							bool singleFrame = OneAnim.countFrameRow == 1;
							if(singleFrame)
								currentFrame = 0;
							
							while(count < OneAnim.countAllFrame)
							{
								// Reaching countFrameRow moves one frame height down and writes no
								// frame. The next frame starts at X 0, since -Tiling.x plus one
								// width is 0.
								if(currentFrame == OneAnim.countFrameRow)
								{
									startOffsetY -= OneAnim.Tiling.y;
									lastOffsetX = (!singleFrame)? -OneAnim.Tiling.x: startOffsetX;
									currentFrame = 0;
								}
								else
								{
									currentFrame++;
									OneAnim.listFrame[count] = new Frame();
									OneAnim.listFrame[count].nameFrame = count + " Frame";
									
									lastOffsetX += OneAnim.Tiling.x;
									
									OneAnim.listFrame[count].Offset = new Vector2(lastOffsetX,startOffsetY);
									
									count++;
								}
							}
						}
						else
							Debug.LogError("Не задано количество фреймов для анимации: " + OneAnim.name);
					}
					else
						Debug.LogError("Не заданы координаты стартового фрейма для анимации: " + OneAnim.name);
				}


			    }
			    else
				    Debug.LogError("Список анимации для сущности: " + inf.name + " пустой");


		    }
		    else
                Debug.LogError("Список сущностей в описании анимации пустой");


        }
        else
            Debug.LogError("При обновлении данных анимации.Обнаружена нулевая ссылка на текстуру. Обновляемый элемент называется :" + listAnimations[k].nameAnimation);

    }
}
