/*
 * Draws text from per-character textures. AddChar turns each texture into its own single-quad
 * BrumeFont, stored by character with the texture width as its advance, and RenderText queues each
 * character's glyph at a running x that steps by width times Shrink. Size resizes every glyph
 * font, while Blob sets a temporary size that RenderText steps down by one per call. An alpha
 * below 255 gives all glyphs one shared transparent material.
 */
using System;
using System.Collections.Generic;
using Brume;

namespace torsaNix.Meshes
{
	struct PropChar
	{
		public BrumeFont _font;
        public int _width;
        public string _char;

        public PropChar(BrumeFont font, int w, string c)
        {
            _font = font;
            _width = w;
            _char = c;
        }
	}

	internal class ProportionalFont
    {
        float _size;
        float _blobSize;
        float _shrink = 1f;
        byte _alpha;
        BrumeMaterial        _transparancy;
        Dictionary<char, PropChar> _charMap = new Dictionary<char, PropChar>();
		
		public float Shrink 
		{
			set
			{
				_shrink = value;
			}
		}

		public ProportionalFont(float size, byte alpha)
		{
			_size = size;
            _blobSize = size;

			_alpha = alpha;

			if(_alpha < 255)
			{
                // Created once here and shared by every glyph that AddChar builds later.
                _transparancy = new BrumeMaterial(QuizForm.Engine, Guid.NewGuid().ToString());

				_transparancy.SetGlobalTransparency(_alpha);
			}
		}

		public float Size
		{
			get
			{
				return _size;
			}

			set
			{
				_size = value;
                _blobSize = value;

				// Update all the children, too
				foreach(KeyValuePair<char, PropChar> kvp in _charMap)
				{
                    kvp.Value._font.Size = value;
				}
			}
		}

        public void Blob(float size)
        {
            _blobSize = size;
        }

		public void RenderText(float x, float y, string s)
		{
            // Blob effect: with Size 30 after Blob(33), successive calls render glyphs at 33, 32
            // and 31, then stop resizing once _blobSize reaches 30.
            if (_blobSize != _size)
            {
                foreach (KeyValuePair<char, PropChar> kvp in _charMap)
                {
                    kvp.Value._font.Size = _blobSize;
                }

                --_blobSize;
            }

            foreach (KeyValuePair<char, PropChar> kvp in _charMap)
			{
				kvp.Value._font.Reset();
			}
			
			for(int i = 0; i < s.Length; ++i)
			{
				// Every character in s must have been added with AddChar, otherwise the dictionary
				// indexer throws KeyNotFoundException.
				PropChar pc = _charMap[s[i]];

				BrumeFont f = pc._font;
				f.AddMsg(x, y, pc._char);
				// E.g. a 32-pixel-wide texture with Shrink 0.75 moves the next glyph 24 units
				// right.
				x += _shrink * pc._width;
			}
		}

		public void AddChar(string character, string texture)
		{
			if(character.Length != 1)
				throw new System.ArgumentException();

            Brume.Brume engine = QuizForm.Engine;

            BrumeTexture t1 = engine.GetTexture(texture, 1);

            BrumeQuadGridMeshTextured quad = new BrumeQuadGridMeshTextured(engine, Guid.NewGuid().ToString(),
				t1.TextureWidth,
				t1.TextureHeight,
				t1.TextureWidth,
				t1.TextureHeight,
				1);

            BrumeFont font = new BrumeFont(engine, Guid.NewGuid().ToString(), quad, character);

			font.RenderStates.Texture[0] = t1;

			font.RenderStates.Perspective	      = BrumeRenderParams.Modulate;
			font.RenderStates.UseOwnAmbientLight  = true;
		
			if(_alpha < 255)
			{
				font.RenderStates.AlphaBlending = BrumeRenderParams.AlphaFast;
				font.RenderStates.material      = _transparancy;
			}

			font.Size = _size;
			
            engine.InitObject(font);

			// Adding the same character again replaces its entry.
			_charMap[character[0]] = new PropChar(font, t1.TextureWidth, character);
		}


	}
}
