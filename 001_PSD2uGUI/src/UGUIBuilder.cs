using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace PSD2uGUI
{
    /// <summary>
    /// Inherits the layer-to-viewport helpers (LEFTtopToLEFTbutt, toUnityViewportCoords), the
    /// camera, the selection helpers and the widget token constants it compares against.
    /// </summary>
    public class UGUIBuilder : InterfaceBuilder
    {
        /// <summary>
        /// The GameObject holding the EventSystem and input modules that buildCanvas creates next
        /// to the Canvas; it stays null if the Canvas or this object could not be created.
        /// </summary>
        private GameObject eventSystem = null;

        /// <summary>
        /// Builds the Canvas as root right after the base constructor runs and selects it, so
        /// anything created from the selection before another markAsSelected lands under the
        /// Canvas.
        /// </summary>
        public UGUIBuilder(float pu, int mul, int nLayers, bool physicsEnabled, SpriteContainer sc) : 
            base(pu, mul, nLayers, physicsEnabled, null, sc)
        {
            root = buildCanvas();
            markAsSelected(root);
        }

        /// <summary>
        /// Converts a layer's document position and size into an anchoredPosition relative to the
        /// canvas centre. The base helper's result is scaled by the camera's pixel size and shifted
        /// by half of it, so a component of 0.5 maps to 0, and 0.25 on an 800-pixel-wide camera
        /// maps to 200 - 400 = -200. Both axes are then rounded up with Mathf.Ceil.
        /// </summary>
        private Vector2 LEFTbuttToUGUIpos(float posX, float posY, float sizeX, float sizeY)
        {
            Vector3 temp = LEFTtopToLEFTbutt(posX, posY, sizeX, sizeY, 0);
                            
            Vector2 finalPos = Vector2.zero;

            finalPos.x = (temp.x * camera.pixelWidth) - camera.pixelWidth / 2f;
            finalPos.y = (temp.y * camera.pixelHeight) - camera.pixelHeight / 2f;

            finalPos.x = Mathf.Ceil(finalPos.x);
            finalPos.y = Mathf.Ceil(finalPos.y);

            return finalPos;
        }

        /// <summary>
        /// Gives the base class a viewport-based position whose third component grows with layer
        /// depth: depth 3 with multiplier 2 gives z = 3 * 2 / 10 = 0.6.
        /// </summary>
        protected override Vector3 placeGameObject(Layer layer)
        {
            return toUnityViewportCoords(layer.posX, layer.posY, layer.sizeX, layer.sizeY, (float)layer.depth * (float)multiplier / 10f);
        }

        /// <summary>
        /// Scales a document-pixel size to camera pixels by the ratio of camera size to Importer
        /// resolution, rounding up. A 200-pixel-wide layer in a 1000-pixel-wide document on an
        /// 800-pixel camera becomes 160, and 201 pixels becomes ceil(160.8) = 161.
        /// </summary>
        private Vector2 sizeToUGUIsize(float sizeX, float sizeY)
        {
            Vector2 finalSize = Vector2.zero;

            finalSize.x = (sizeX / Importer.resX) * camera.pixelWidth;
            finalSize.y = (sizeY / Importer.resY) * camera.pixelHeight;

            finalSize.x = Mathf.Ceil(finalSize.x);
            finalSize.y = Mathf.Ceil(finalSize.y);

            return finalSize;
        }

        /// <summary>
        /// Adds a RectTransform and copies anchors, pivot, size and anchored position into it; when
        /// go is null nothing is added and null is returned. sizeDelta is the size beyond the span
        /// between the anchors, so the negative sizes callers pass shrink the rect inside that
        /// span.
        /// </summary>
        private RectTransform buildRectTransform(GameObject go, Vector2 size, Vector2 pos, AnchorData ad)
        {
            RectTransform rt = null;

            if (go != null)
            {
                rt = go.AddComponent<RectTransform>();
                if (rt != null)
                {
                    rt.anchorMax = ad.max;
                    rt.anchorMin = ad.min;
                    rt.pivot = ad.pivot;
                    rt.sizeDelta = size;
                    rt.anchoredPosition = pos;
                }
            }

            return rt;
        }

        /// <summary>
        /// Adds a CanvasRenderer and then a RawImage to go; returns null when go is null.
        /// </summary>
        private RawImage buildRawImage(GameObject go, Layer layer, string path, AnchorData ad, bool flag)
        {
            RawImage ri = null;

            if (go != null)
            {
                go.AddComponent<CanvasRenderer>();

                ri = go.AddComponent<RawImage>();
            }

            return ri;
        }

        /// <summary>
        /// Adds a sliced Image whose sprite is loaded from path plus the lower-cased import format
        /// as extension, so "btn" with format "PNG" loads "btn.png". The check on go uses Unity's
        /// object truthiness, so a null or destroyed object yields null.
        /// </summary>
        private Image buildImage(GameObject go, string path)
        {
            Image im = null;

            if (go)
            {
                im = go.AddComponent<Image>();
                im.sprite = this.loadSprite(path + "." + Importer.fileFormat.ToLower());
                im.type = Image.Type.Sliced;

            }

            return im;
        }

        /// <summary>
        /// Builds the RectTransform for an image layer and then its Image. Size and position come
        /// from dp, falling back to the layer's own values when dp gives zero or less; for list
        /// items the parsed position is kept, so 0 stays 0. The ':from=' origin written by the
        /// calling builder then replaces the centre preset [1, 1] and the computed size or position
        /// with the layout its parent needs.
        /// </summary>
        private Image buildUImage(GameObject go, Layer layer, DataParser dp)
        {
            if (dp != null)
            {
                float sizeX = dp.width();
                if (sizeX <= 0)
                    sizeX = layer.sizeX;

                float sizeY = dp.height();
                if (sizeY <= 0)
                    sizeY = layer.sizeY;

                float posX = dp.posX();
                // List items keep the x from their name even when it is 0, because
                // buildScrollViewContent numbers the first item it builds from x=0.
                if (posX <= 0 && !dp.from().Equals("list"))
                    posX = layer.posX;

                float posY = dp.posY();
                if (posY <= 0 && !dp.from().Equals("list"))
                    posY = layer.posY;

                Vector2 iniSize = sizeToUGUIsize(sizeX, sizeY);
                Vector2 iniPos = LEFTbuttToUGUIpos(posX, posY, sizeX, sizeY);


                AnchorData ad = Presets.anchorPresets[1, 1];

                if (dp != null)
                {
                    if (dp.from().Equals("toggle"))
                    {
                        // A toggle background moves to preset [1, 0] and is shifted right by half
                        // its own width, so 40 units wide gives x = 20 and y = 0.
                        ad = Presets.anchorPresets[1, 0];
                        iniPos = Vector2.zero;
                        iniPos.x = iniSize.x / 2;
                    }
                    else
                    if (dp.from().Equals("checkmark"))
                    {
                        // The check mark is built while the toggle background is selected and
                        // keeps the centre preset with no offset, so it is centred on that
                        // background.
                        iniPos = Vector2.zero;
                    }
                    else
                    if (dp.from().Equals("scrollbar"))
                    {
                        iniPos = Vector2.zero;
                        // The scrollbar handle gets a fixed 20 by 20 size at its anchor, whatever
                        // the layer's size.
                        iniSize = new Vector2(20, 20);
                    }
                    else
                    if (dp.from().Equals("sliderfill"))
                    {
                        // The slider fill is 10 units wider than its anchor span and takes its
                        // height from the anchors alone.
                        ad = Presets.anchorPresets[3, 3];
                        iniSize = new Vector2(10, 0);
                        iniPos = Vector2.zero;
                    }
                    else
                    if (dp.from().Equals("sliderhandle"))
                    {
                        // The slider handle is fixed at 20 by 20 on preset [3, 2], independent of
                        // the layer's size.
                        ad = Presets.anchorPresets[3, 2];
                        iniPos = Vector2.zero;
                        iniSize = new Vector2(20, 20);
                    }
                    else
                    if (dp.from().Equals("drag") || dp.from().Equals("drop"))
                    {
                        // Drag and drop images are 20 units smaller than their anchor span in each
                        // direction.
                        ad = Presets.anchorPresets[3, 3];
                        iniSize = new Vector2(-20, -20);
                        iniPos = Vector2.zero;
                    }
                    else if (dp.from().Equals("list"))
                    {
                        // List items are pinned by their lower-left corner; x is the running
                        // offset from buildScrollViewContent plus a quarter of the item width as
                        // margin, and y drops by half the item height. With items 100 units wide
                        // and offsets of 125, the first built sits at 0 + 25 and the next at 125 +
                        // 25 = 150.
                        ad = Presets.anchorPresets[1, 0];
                        ad.setPivot(new Vector2(0, 0));
                        iniPos = new Vector2(posX + iniSize.x / 4, -iniSize.y / 2);
                    }
                }

                buildRectTransform(go, iniSize, iniPos, ad);
                // Puts the pivot of ad back to the centre after the RectTransform has copied it,
                // undoing the (0, 0) pivot the list branch sets.
                ad.setPivot(0.5f, 0.5f);
            }


            // The Image goes on the same object as the RectTransform; its sprite is looked up by
            // dp.name(), which buildUButton and the drag and drop builders set to their background
            // layer's name.
            return this.buildImage(go, dp.name());
        }


        /// <summary>
        /// Creates the root Canvas in screen-space overlay mode with pixel-perfect rendering and a
        /// GraphicRaycaster, so its graphics can be hit by pointer events, plus a separate
        /// EventSystem object with standalone and touch input modules, without which UGUI widgets
        /// receive no input. Both objects are created from the selection as it stands before the
        /// constructor selects the Canvas.
        /// </summary>
        private GameObject buildCanvas()
        {
            GameObject go = newChildFromSelected("Canvas", null);

            if (go != null)
            {
                Canvas canvas = go.AddComponent<Canvas>();
                if (canvas)
                {
                    canvas.pixelPerfect = true;
                    canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    canvas.enabled = true; 
                    
                }

                go.AddComponent<GraphicRaycaster>();

                this.eventSystem = newChildFromSelected("EventSystem", null);

                if(this.eventSystem != null)
                { 
                    this.eventSystem.name = "EventSystem";
                    this.eventSystem.AddComponent<EventSystem>();
                    this.eventSystem.AddComponent<StandaloneInputModule>();
                    this.eventSystem.AddComponent<TouchInputModule>();
                }

            }

            return go;

        }

        /// <summary>
        /// Maps a one-letter alignment code to a vertically centred TextAnchor, ignoring case: "L"
        /// or "l" gives MiddleLeft, "c" MiddleCenter and "r" MiddleRight. Any other code logs a
        /// warning and falls back to MiddleCenter.
        /// </summary>
        private TextAnchor chooseAlignment(string parsed)
        {
            if (parsed.ToLower().Equals("l"))
                return TextAnchor.MiddleLeft;

            if (parsed.ToLower().Equals("c"))
                return TextAnchor.MiddleCenter;
            

            if (parsed.ToLower().Equals("r"))
                return TextAnchor.MiddleRight;

            Debug.LogWarning("Alignment not found");
            return TextAnchor.MiddleCenter;
        }

        /// <summary>
        /// Adds a black Text with the given size, string and alignment. For input-field text, rich
        /// text is turned off so markup the user types shows literally, and the alignment is forced
        /// to UpperCenter, overriding ta.
        /// </summary>
        private Text buildLabel(GameObject go, int fontSize, string text, TextAnchor ta, DataParser dp)
        {
            Text tl = null;

            if (go != null)
            {
                
                tl = go.AddComponent<Text>();
                if (tl != null)
                {
                    tl.fontSize = fontSize;
                    tl.text = text;
                    tl.alignment = ta;
                    tl.color = Color.black;

                    if(dp != null)
                        if(dp.from().Equals("input"))
                        {
                            tl.supportRichText = false;
                            tl.alignment = TextAnchor.UpperCenter;
                        }

                }

            }

            return tl;
        }

        /// <summary>
        /// Builds a Text for a layer group whose first child's name is the text to show; non-group
        /// layers are skipped. The width is estimated from the character count, the font size is
        /// scaled to the canvas like a height, and the ':from=' origin replaces the centre layout
        /// with one fitting the enclosing widget.
        /// </summary>
        private void buildULabel(GameObject go, Layer layer, DataParser dp)
        {
            if (layer == null || !layer.isLayerSet)
                return;

            Layer label = null;

            try
            {
                // An empty group throws on index 0; the exception is logged and nothing is built.
                label = ((LayerSet)layer).layers[0];
            }
            catch(Exception e)
            {
                Debug.LogWarning("Label layer structore does not match, review your PSD\n" + e);
                return;
            }

            if(label == null)
            {
                Debug.LogWarning("An error ocurred when parsing label PSD layers");
                return;
            }

            
            // Font size used when no parser is given.
            int fontSize = 14;

            if (dp != null)
                fontSize = dp.fontSize();

            float labelWidth = 0;
            Vector2 iniSize = Vector2.zero, iniPos = Vector2.zero;
            // Approximates the text width as characters times fontSize / 1.4, so "Play" at size 14
            // gives 4 * 10 = 40 document pixels.
            labelWidth = label.layerName.Length * (fontSize  / 1.4f);
            
            // The position uses the unscaled font size as height, and the size gets 5 extra units
            // of height.
            iniPos = LEFTbuttToUGUIpos(label.posX, label.posY, labelWidth, fontSize);
            iniSize = sizeToUGUIsize(labelWidth, fontSize);
            iniSize.y += 5;
            // Scales the font size by the same vertical ratio as sizes: 14 in a 1000-pixel-high
            // document on an 800-pixel camera gives ceil(11.2) = 12.
            Vector2 tempS = sizeToUGUIsize(0, fontSize);
            fontSize = (int)tempS.y;
            AnchorData ad = Presets.anchorPresets[1, 1];
           
            if (dp != null)
            {
                if (dp.from().Equals("button"))
                {
                    // Button labels take exactly the anchor span of preset [3, 3] with no offset.
                    iniPos = Vector2.zero;
                    iniSize = Vector2.zero;
                    ad = Presets.anchorPresets[3, 3];
                }
                else
                if (dp.from().Equals("toggle"))
                {
                    // Toggle labels start right of the box: buildUToggle appends half the
                    // background width as ':size=', so a 40-pixel background gives size 20 and x =
                    // 10, with the pivot on the label's left edge.
                    iniPos = new Vector2(dp.size() / 2, 0);

                    ad = Presets.anchorPresets[1, 2];
                    ad.setPivot(new Vector2(0, 0.5f));
                }
                else if(dp.from().Equals("input"))
                {
                    ad = Presets.anchorPresets[3, 3];
                    iniPos = Vector2.zero;
                    // Input text sits 10 units narrower and 14 units shorter than its anchor span.
                    iniSize = new Vector2(-10, -14);
                }
                else if(dp.from().Equals("list"))
                {
                    // List labels hang from their top edge (pivot y = 1) and use a fixed font size
                    // of 24 in place of the scaled one.
                    iniPos = new Vector2(0, 0);
                    iniSize = new Vector2(-50, 60);
                    ad = Presets.anchorPresets[0, 3];
                    fontSize = 24;
                    ad.setPivot(new Vector2(0.5f, 1f));
                }
                else if(dp.from().Equals("buttonlist"))
                {
                    // Labels of buttons inside a list keep their computed height and are pushed
                    // down by the scaled font size plus 2, for example 12 + 2 = 14 units.
                    ad = Presets.anchorPresets[2, 3];
                    iniSize = new Vector2(0, iniSize.y);
                    iniPos = new Vector2(0, -fontSize - 2);
                }
                else if(dp.from().Equals("drop"))
                { 
                    // Drop labels sit 20 units above the anchor point of preset [0, 1].
                    ad = Presets.anchorPresets[0, 1];
                    iniPos = new Vector2(0, 20);
                }
            }
            

            buildRectTransform(go, iniSize, iniPos, ad);
            // The text is the first child's layer name, and the alignment letter comes from dp.
            buildLabel(go, fontSize, label.layerName, chooseAlignment(dp.alignment()), dp);

            // Restores the centre pivot on ad after the toggle and list branches changed it.
            ad.setPivot(new Vector2(0.5f, 0.5f));

        }

        /// <summary>
        /// Builds a button from a group whose first child is the background image and whose second
        /// is itself a group holding the label. The image goes on go through buildUImage with dp
        /// renamed to the image layer, and a Button using that Image is added. go is then selected
        /// so the label is created under it, and the label's name gets ':from=button', or
        /// ':from=buttonlist' when this button is a list item, which buildULabel uses to size and
        /// place it.
        /// </summary>
        private void buildUButton(GameObject go, Layer layer, AnchorData ad, DataParser dp)
        {
            
            if (!layer.isLayerSet)
                return;

            Layer img = null, label = null;

            try
            {
                img = ((LayerSet)layer).layers[0];
                label = ((LayerSet)layer).layers[1];
                // Casting the second child to LayerSet throws for a plain layer, which is caught
                // and logged below; a null first entry ends the build without a message.
                if (((LayerSet)label).layers[0] == null)
                    return;
            }
            catch(Exception e)
            {
                Debug.LogWarning("Button layer structure does not match, review your PSD\n" + e);
                return;
            }

            if(img == null || label == null)
            {
                Debug.LogWarning("An error ocurred when parsing button PSD layers");
                return;
            }

            
            dp.setName(img.layerName);

            Image buttonImage = buildUImage(go, img, dp);
            Button b = null;

            if (go != null)
            {
                b = go.AddComponent<Button>();
                if (b != null)
                {
                    b.image = buttonImage;
                }
            }
            
            markAsSelected(go);

            // dp.from() is read here, before dp.clear() below, and the suffix stays on the Layer's
            // name after this call.
            if (dp.from().Equals("list"))
                label.layerName += ":from=buttonlist";
            else
                label.layerName += ":from=button";

            if (dp != null)
                dp.clear();

            // The label group is parsed afresh from its extended name, so whichever builder its
            // own token selects builds it.
            buildItemInterface(label, dp);

            // Puts the pivot of the preset passed in back to the centre.
            ad.setPivot(0.5f, 0.5f);
        }

        /// <summary>
        /// Sizes and places the slider's background on go, taking dp's width and height with the
        /// back layer's size as fallback, and picks the direction from the shape: 200 by 20 gives
        /// LeftToRight, 20 by 200 TopToBottom, and a square LeftToRight. With no parser both sizes
        /// stay 0. The Slider is wired to the handle image and the fill and handle rects built by
        /// buildUSlider, and starts at 0.5 in the range 0 to 1.
        /// </summary>
        private Slider buildSlider(GameObject go, Layer backLayer, Image image, RectTransform rtTarget, RectTransform rtFill, AnchorData ad, DataParser dp)
        {


            Slider.Direction sd;
            float sliderWidth = 0;
            float sliderHeight = 0;

            if(dp != null)
            {
                sliderWidth = dp.width();
                if (sliderWidth <= 0)
                    sliderWidth = backLayer.sizeX;

                sliderHeight = dp.height();
                if (sliderHeight <= 0)
                    sliderHeight = backLayer.sizeY;
            }

            if (sliderWidth >= sliderHeight)
                sd = Slider.Direction.LeftToRight;
            else
                sd = Slider.Direction.TopToBottom;

            Vector2 iniSize = sizeToUGUIsize(sliderWidth, sliderHeight);
            Vector2 iniPos = LEFTbuttToUGUIpos(backLayer.posX, backLayer.posY, sliderWidth, sliderHeight);

            buildRectTransform(go, iniSize, iniPos, ad);
            buildImage(go, backLayer.layerName);

            Slider s = null;


            if (go != null)
            {
                s = go.AddComponent<Slider>();
                if (s != null)
                {
                    s.direction = sd;
                    s.targetGraphic = image;
                    s.fillRect = rtFill;
                    s.handleRect = rtTarget;
                    s.enabled = true;
                    s.value = 0.5f;
                    s.minValue = 0;
                    s.maxValue = 1;
                }
            }

            return s;
        }

        /// <summary>
        /// Builds a slider from a group of three children in this order: handle, fill, background.
        /// Under go it creates 'Fill Area' (20 narrower, 10 shorter than its anchors) holding the
        /// fill and 'Handle Slide Area' (20 smaller each way) holding the handle, re-selecting go
        /// in between so both areas are its children. The Slider goes on go last, once the rects it
        /// references exist.
        /// </summary>
        private void buildUSlider(GameObject go, Layer layer, AnchorData ad, DataParser dp)
        {
            Layer fillArea = null, handle = null, back = null;

            try
            {
                handle = ((LayerSet)layer).layers[0];
                fillArea = ((LayerSet)layer).layers[1];
                back = ((LayerSet)layer).layers[2];
            }
            catch(Exception e)
            {
                Debug.LogWarning("Slider layer structure does not match, review your PSD\n" + e);
                return;
            }

            if (fillArea == null || handle == null || back == null)
            {
                Debug.LogWarning("An error ocurred when parsing slider PSD layers");
                return;
            }

            markAsSelected(go);
            GameObject fillAreaGO = newChildFromSelected("Fill Area", fillArea);

            buildRectTransform(fillAreaGO, new Vector2(-20, -10), Vector2.zero, Presets.anchorPresets[3, 3]);

            markAsSelected(fillAreaGO);

            // A separate parser leaves the slider's own dp intact for buildSlider at the end.
            DataParser nDP = new DataParser();
            fillArea.layerName += ":from=sliderfill";
            GameObject fillGO = buildItemInterface(fillArea, nDP);
            RectTransform fillRT = null;
            if(fillGO != null)
                fillRT = fillGO.GetComponent<RectTransform>();

            if(nDP != null)
                nDP.clear();

            markAsSelected(go);

            GameObject handleAreaGO = newChildFromSelected("Handle Slide Area", handle);

            if (handleAreaGO != null)
            {
                buildRectTransform(handleAreaGO, new Vector2(-20, -20), Vector2.zero, Presets.anchorPresets[3, 3]);
            }

            markAsSelected(handleAreaGO);

            handle.layerName += ":from=sliderhandle";
            GameObject handleGO = buildItemInterface(handle, nDP);
            RectTransform handleRT = null;
            if(handleGO != null)
                handleRT = handleGO.GetComponent<RectTransform>();

            if(nDP != null)
                nDP.clear();

            buildSlider(go, back, handleGO.GetComponent<Image>(), handleRT , fillRT, ad, dp);

        }

        /// <summary>
        /// Works like buildSlider for a Scrollbar: direction follows the wider side, and inside a
        /// list the bar takes preset [2, 3], is 50 units narrower and 20 taller than its anchor
        /// span and is raised 35 units. It starts at value 0 with a handle covering a fifth of the
        /// track, and zero steps leaves it continuous.
        /// </summary>
        private Scrollbar buildScrollBar(GameObject go, Layer backLayer, Image handleImage, RectTransform rtTarget, AnchorData ad, DataParser dp)
        {
            Scrollbar.Direction sd;
            float scrollWidth = 0;
            float scrollHeight = 0;

            if(dp != null)
            {
                scrollWidth = dp.width();
                if (scrollWidth <= 0)
                    scrollWidth = backLayer.sizeX;

                scrollHeight = dp.height();
                if (scrollHeight <= 0)
                    scrollHeight = backLayer.sizeY;
            }

            if (scrollWidth >= scrollHeight)
                sd = Scrollbar.Direction.LeftToRight;
            else
                sd = Scrollbar.Direction.TopToBottom;

            Vector2 iniSize = sizeToUGUIsize(scrollWidth, scrollHeight);
            Vector2 iniPos = LEFTbuttToUGUIpos(backLayer.posX, backLayer.posY, scrollWidth, scrollHeight);

            if(dp != null)
                if(dp.from().Equals("list"))
                {
                    ad = Presets.anchorPresets[2, 3];
                    iniSize = new Vector2(-50, 20);
                    iniPos = new Vector2(0, 35);
                }

            buildRectTransform(go, iniSize, iniPos, ad);
            buildImage(go, backLayer.layerName);

            Scrollbar scrollbar = null;


            if (go != null)
            {
                scrollbar = go.AddComponent<Scrollbar>();
                if (scrollbar != null)
                {
                    scrollbar.direction = sd;
                    scrollbar.image = handleImage;
                    scrollbar.handleRect = rtTarget;
                    scrollbar.enabled = true;
                    scrollbar.value = 0;
                    scrollbar.size = 0.2f;
                    scrollbar.numberOfSteps = 0;
                }
            }

            return scrollbar;
        }

        /// <summary>
        /// Builds a scrollbar from a group holding the handle, then the background. A 'Sliding
        /// Area' 20 units inside go's anchors holds the handle, built with ':from=scrollbar' at a
        /// fixed 20 by 20. The Scrollbar is added to go only when that handle object exists, since
        /// it takes the handle's Image and RectTransform.
        /// </summary>
        private void buildUScrollbar(GameObject go, Layer layer, AnchorData ad, DataParser dp)
        {
            Layer handle = null, back = null;

            try
            {
                handle = ((LayerSet)layer).layers[0];
                back = ((LayerSet)layer).layers[1];
            }
            catch (Exception e)
            {
                Debug.LogWarning("Scrollbar layer structure does not match, review your PSD\n" + e);
                return;
            }

            if (handle == null || back == null)
            {
                Debug.LogWarning("An error ocurred when parsing scrollbar PSD layers");
                return;
            }

            markAsSelected(go);

            GameObject slidingAreaGO = newChildFromSelected("Sliding Area", layer);
            float marg = -20f;
            buildRectTransform(slidingAreaGO, new Vector2(marg, marg) , Vector2.zero, Presets.anchorPresets[3, 3]);
            markAsSelected(slidingAreaGO);

            DataParser nDP = new DataParser();
            handle.layerName += ":from=scrollbar";
            GameObject handleGO = buildItemInterface(handle, nDP);
            RectTransform handleRT = null;
            if (handleGO != null)
            {
                handleRT = handleGO.GetComponent<RectTransform>();
                buildScrollBar(go, back, handleGO.GetComponent<Image>(), handleRT, ad, dp);
            }


            if (nDP != null)
                nDP.clear();

        }

        /// <summary>
        /// A panel is the first child's sprite on a rect that exactly fills the anchor span of the
        /// preset passed in, which buildItemInterface gives as [3, 3].
        /// </summary>
        private void buildUPanel(GameObject go, Layer layer, AnchorData ad, DataParser dp)
        {
            Layer backLayer = null;

            try
            {
                backLayer = ((LayerSet)layer).layers[0];
            }
            catch(Exception e)
            {
                Debug.LogWarning("Panel layer structure does not match, review your PSD\n" + e);
                return;
            }

            if(backLayer == null)
            {
                Debug.LogWarning("An error ocurred when parsing panel PSD layers");
                return;
            }

            Vector2 iniSize = new Vector2(0, 0);
            Vector2 iniPos = iniSize;
            buildRectTransform(go, iniSize, iniPos, ad);

            buildImage(go, backLayer.layerName);
        }

        /// <summary>
        /// graphic is the check mark the Toggle shows or hides with its state; targetGraphic is the
        /// background that reacts to hover and press.
        /// </summary>
        private void buildToggle(GameObject go, Layer layer, Image backImage, Image markImage)
        {

            Toggle t = go.AddComponent<Toggle>();

            if (t != null)
            {
                t.graphic = markImage;
                t.interactable = true;
                t.enabled = true;
                t.targetGraphic = backImage;
            }
        }

        /// <summary>
        /// Builds a toggle from a group of background, check mark and label group, in that order.
        /// go gets the toggle's rect, the background is built under go, and the mark and label are
        /// built while the background is selected. The Toggle is added last, once both Images
        /// exist.
        /// </summary>
        private void buildUToggle(GameObject go, Layer layer, AnchorData ad, DataParser dp)
        {
            Layer back = null, mark = null, label = null;

            try
            {
                back = ((LayerSet)layer).layers[0];
                mark = ((LayerSet)layer).layers[1];
                label = ((LayerSet)layer).layers[2];
                if (((LayerSet)label).layers[0] == null)
                    return;
            }
            catch(Exception e)
            {
                Debug.LogWarning("Toggle layer structure does not match, review your PSD\n" + e);
                return;
            }

            if (back == null || mark == null || label == null)
            {
                Debug.LogWarning("An error ocurred when parsing panel PSD layers");
                return;
            }
            
            float toggleWidth = 0; 
            if(dp != null)
            {
                toggleWidth = dp.width();
                if (toggleWidth <= 0)
                    toggleWidth = back.sizeX;
            }

            Vector2 iniSize = sizeToUGUIsize(toggleWidth, back.sizeX);
            Vector2 iniPos = LEFTbuttToUGUIpos(back.posX, back.posY, toggleWidth, back.sizeY);

            buildRectTransform(go, iniSize, iniPos, ad);

            markAsSelected(go);

            DataParser nDP = new DataParser();
            back.layerName += ":from=toggle";
            GameObject backGO = buildItemInterface(back, nDP);
            if(backGO != null)
                backGO.GetComponent<RectTransform>();

            nDP.clear();
           
            markAsSelected(backGO);

            mark.layerName += ":from=checkmark:x=0:y=0";
            GameObject markGO = buildItemInterface(mark, nDP);

            nDP.clear();

            // A 40-pixel background appends ':size=20', which buildULabel halves again to offset
            // the text.
            label.layerName += ":from=toggle:size=" + (back.sizeX / 2);
            buildItemInterface(label, nDP);

            nDP.clear();

            Image backImage = null, markImage = null;

            if (backGO != null)
                backImage = backGO.GetComponent<Image>();

            if (markGO != null)
                markImage = markGO.GetComponent<Image>();

            buildToggle(go, back, backImage, markImage);
        }

        /// <summary>
        /// Builds the 'Content' object a ScrollRect scrolls, laying the items of layer side by
        /// side; each item must be a group whose first child is its background. The content width
        /// comes from the first item's background: with scaled width w, margin m = w / 4 and n
        /// items, width = (w + m) * n + m, so w = 100 and n = 3 gives 125 * 3 + 25 = 400.
        /// </summary>
        private RectTransform buildScrollViewContent(GameObject go, Layer layer)
        {
            if (!layer.isLayerSet)
                return null;

            Layer[] layers = null;

            try
            {
                layers = ((LayerSet)layer).layers;
            }
            catch(Exception e)
            {
                Debug.Log("Content layer of the Scroll View Structure does not match, review your PSD\n" + e);
                return null;
            }

            if(layers == null)
            {
                Debug.LogWarning("An error ocurred when parsing Content layer of an ScrollView PSD layer");
                return null;
            }

            GameObject content = newChildFromSelected("Content", layer);

            AnchorData ad = Presets.anchorPresets[3, 0];
            ad.setPivot(new Vector2(0, 0));

            Layer firstItemBackLayer = null;

            try
            {
                firstItemBackLayer = ((LayerSet)layers[0]).layers[0];
            }
            catch(Exception e)
            {
                Debug.Log("Sublayers of Content layer of the Scroll View Structure does not match, review your PSD\n" + e);
                return null;
            }

            RectTransform rt = null; 

            Vector2 iniSize = sizeToUGUIsize(firstItemBackLayer.sizeX, 0);

            float margin = iniSize.x / 4;

            iniSize.x = (iniSize.x + margin) * layers.Length + margin;

            if (firstItemBackLayer != null)
            {
                rt = buildRectTransform(content, iniSize, Vector2.zero, ad);
            }

            DataParser dp = new DataParser();

            int x = 0;
            // Items are built from last to first, each under the content, with a running x offset
            // written into its name; it starts at 0 and grows by the scaled 1.25 times background
            // width, so a background scaling to 100 units adds 125.
            for(int i = layers.Length - 1; i >= 0; i--)
            {
                markAsSelected(content);
                Layer backgoundLayer = ((LayerSet)layers[i]).layers[0];
                layers[i].layerName += ":from=list:x="+x+":y="+0;
                iniSize = sizeToUGUIsize(backgoundLayer.sizeX + backgoundLayer.sizeX / 4, 0);
                x += (int) iniSize.x;
                buildItemInterface(layers[i], dp);
                dp.clear();
            }

            // Restores the centre pivot on ad after the (0, 0) pivot set above.
            ad.setPivot(new Vector2(0.5f, 0.5f));

            return rt;
        }

        /// <summary>
        /// Creates a 'Scrollview' under the current selection, 50 units narrower and 150 shorter
        /// than its anchor span, with the items of layer as content. Elastic movement with inertia
        /// scrolls it, and a Mask clips the content to the view using the Image added last, whose
        /// sprite comes from backLayer's name.
        /// </summary>
        private ScrollRect buildScrollView(Layer layer, Layer backLayer, AnchorData ad)
        {
            if (!layer.isLayerSet)
                return null;


            GameObject go = newChildFromSelected("Scrollview", layer);

            Vector2 iniSize = new Vector2(-50, -150);
            Vector2 iniPos = Vector2.zero;

            buildRectTransform(go, iniSize, iniPos, ad);
            markAsSelected(go);

            ScrollRect sr = null;

            RectTransform content = buildScrollViewContent(go, layer);

            if (go != null)
            {
                sr = go.AddComponent<ScrollRect>();
                if (sr != null)
                {
                    sr.decelerationRate = 0.135f;
                    sr.elasticity = 0.1f;
                    sr.inertia = true;
                    sr.movementType = ScrollRect.MovementType.Elastic;
                    sr.content = content;
                }

                Mask mask = go.AddComponent<Mask>();
                if(mask != null)
                    mask.showMaskGraphic = true;
            }

            buildImage(go, backLayer.layerName);

            return sr;

        }

        /// <summary>
        /// Builds an item list from a group of four children used by position: the first becomes
        /// the list background under go, the second supplies the scroll view's items, the third
        /// becomes the list's scrollbar, and the fourth's name picks the scroll view's sprite. Size
        /// and position come from dp with negatives clamped to 0, on preset [3, 3]. The parts get
        /// ':from=list' so the image, label and scrollbar builders use their list layouts.
        /// </summary>
        private void buildUItemList(GameObject go, Layer layer, AnchorData ad, DataParser dp)
        {
            if (!layer.isLayerSet)
                return;

            Layer itemBack = null;
            Layer scrollBarBack = null;
            Layer scrollBarHandle = null;
            Layer itemBackContent = null;
            

            try
            {
                itemBack = ((LayerSet)layer).layers[0];
                scrollBarBack = ((LayerSet)layer).layers[1];
                scrollBarHandle = ((LayerSet)layer).layers[2];
                itemBackContent = ((LayerSet)layer).layers[3];
                // A group in the fourth position only logs a warning; building continues.
                if (itemBackContent.isLayerSet)
                {
                    Debug.LogWarning("Item List layers structure does not match, review your PSD");
                }
            }
            catch(Exception e)
            {
                Debug.LogWarning("Item List layers structure does not match, review your PSD\n" + e);
                return;
            }

            if(itemBack == null || scrollBarBack == null || scrollBarHandle == null || itemBackContent == null)
            {
                Debug.LogWarning("An error ocurred when parsing Item list layers of an ScrollView PSD layer");
                return;
            }

            float listW = 0;
            float listH = 0;

            float listX = 0;
            float listY = 0;

            if(dp != null)
            {
                listW = dp.width();
                if (listW <= 0)
                    listW = 0;

                listH = dp.height();
                if (listH <= 0)
                    listH = 0;

                listX = dp.posX();
                if (listX < 0)
                    listX = 0;

                listY = dp.posY();
                if (listY < 0)
                    listY = 0;
            }

            Vector2 iniPos = new Vector2(listX, listY);

            Vector2 iniSize = new Vector2(listW, listH);
            buildRectTransform(go, iniSize, iniPos, Presets.anchorPresets[3, 3]);

            markAsSelected(go);
            itemBack.layerName += ":from=list";
            DataParser nDP = new DataParser();
            buildItemInterface(itemBack, nDP);

            if (nDP != null)
                nDP.clear();
            else
                nDP = new DataParser();

            ScrollRect sr = buildScrollView(scrollBarBack, itemBackContent, Presets.anchorPresets[3, 3]);
              
            // Re-selects go, since building the parts above leaves another object selected, so the
            // scrollbar is created under the list.
            markAsSelected(go);
            scrollBarHandle.layerName += ":from=list";
            GameObject scrollHandleGO = buildItemInterface(scrollBarHandle, nDP);

            if(nDP != null)
                nDP.clear();

            if(nDP != null)
            {
                // The handle object's Scrollbar, if the third child was built as one, becomes the
                // ScrollRect's horizontal or vertical scrollbar; GetComponent gives null
                // otherwise.
                if (scrollHandleGO != null && sr != null)
                {
                    if (nDP.width() >= nDP.height())
                    {
                        sr.horizontalScrollbar = scrollHandleGO.GetComponent<Scrollbar>();
                    }
                    else
                        sr.verticalScrollbar = scrollHandleGO.GetComponent<Scrollbar>();
                }

                nDP.clear();
            }

        }

        /// <summary>
        /// Builds an input field from a group whose first child is the background. go gets the
        /// sized rect and background Image, then the group's name is extended with ':from=input'
        /// and re-parsed into dp, so the text built under a new 'Input' child uses the input layout
        /// and plain, top-centred text. The InputField is added last and wired to the background
        /// Image and that Text.
        /// </summary>
        private void buildUInput(GameObject go, Layer layer, AnchorData  ad, DataParser dp)
        {
            if (!layer.isLayerSet)
                return;

            Layer backg = null;

            try
            {
                backg = ((LayerSet)layer).layers[0];
            }
            catch(Exception e)
            {
                Debug.LogWarning("Input layer structure does not match, review your PSD\n" + e);
                return;
            }


            if(backg == null)
            {
                Debug.LogWarning("An error ocurred when parsing Input PSD layer");
                return;
            }

            float inputWidth = 0;
            float inputHeight = 0;

            if(dp != null)
            {
                inputWidth = dp.width();
                if (inputWidth <= 0)
                    inputWidth = backg.sizeX;

                inputHeight = dp.height();
                if (inputHeight <= 0)
                    inputHeight = backg.sizeY;
            }

            Vector2 iniSize = sizeToUGUIsize(inputWidth, inputHeight);
            Vector2 iniPos = LEFTbuttToUGUIpos(backg.posX, backg.posY, inputWidth, inputHeight);

            buildRectTransform(go, iniSize, iniPos, ad);
            Image im = buildImage(go, backg.layerName);

            markAsSelected(go);

            layer.layerName += ":from=input";
            
            if(dp != null)
            {
                dp.clear();
                // Re-parsing with the extended name is what makes dp.from() report the input
                // origin to buildULabel and buildLabel.
                dp.parse((int)layer.sizeX, (int)layer.sizeY, layer.layerName);
            }

            GameObject tGO = newChildFromSelected("Input", layer);

            // buildULabel reads its text from the group's first child, the same layer whose name
            // gave the background sprite.
            buildULabel(tGO, layer, dp);

            InputField iF = null;

            if(go != null)
                iF = go.AddComponent<InputField>();

            if(iF != null)
            {
                iF.targetGraphic = im;
                if(tGO != null)
                    iF.textComponent = tGO.GetComponent<Text>();
            }

        }

        /// <summary>
        /// Builds a draggable item from a background and a label. The background Image goes on go
        /// from a fresh parser filled with the group's own name and the background's size, renamed
        /// to the background layer so that sprite is loaded. The label is built under go with
        /// ':from=drag', which for a plain layer gives an image 20 units smaller than its anchors,
        /// and gets the DragItem component; both Images use Simple type instead of the sliced type
        /// buildImage sets.
        /// </summary>
        private void buildUDragItem(GameObject go, Layer layer, AnchorData ad, DataParser dp)
        {
            if (!layer.isLayerSet)
                return;

            Layer back = null, label = null;

            try
            {
                back = ((LayerSet)layer).layers[0];
                label = ((LayerSet)layer).layers[1];
            }
            catch(Exception e)
            {
                Debug.LogWarning("Drag item layer structure does not match, review your PSD\n" + e);
                return;
            }

            if(back == null || label == null)
            {
                Debug.LogWarning("An error ocurred when parsing Drag PSD layers");
                return;
            }

            DataParser nDP = new DataParser();
            if(nDP != null)
            {
                nDP.parse((int)back.sizeX, (int)back.sizeY, layer.layerName);
                nDP.setName(back.layerName);
            }

            markAsSelected(go);
            Image i = buildUImage(go, back, nDP);
            if(i != null)
                i.type = Image.Type.Simple;

            if(nDP != null)
                nDP.clear();
            else
                nDP = new DataParser();

            markAsSelected(go);
            label.layerName += ":from=drag";
            GameObject gO = buildItemInterface(label, nDP);
            if(gO != null)
            {
                gO.AddComponent<DragItem>();
                gO.GetComponent<Image>().type = Image.Type.Simple;
            }

            if(nDP != null)
                nDP.clear();
        }


        /// <summary>
        /// Builds a drop target from background, draggable image and label group, in that order.
        /// Like buildUDragItem it puts the background on go from a parser filled with the group's
        /// own name; the second child, built with ':from=drop', gets a DropItem whose sourceImage
        /// is the background Image and whose targetImage is its own Image. The label is built last,
        /// also with ':from=drop', which buildULabel places 20 units above its anchor.
        /// </summary>
        private void buildUDropItem(GameObject go, Layer layer, AnchorData ad, DataParser dp)
        {
            if (!layer.isLayerSet)
                return;

            Layer back = null, drag = null, label = null;

            try
            {
                back = ((LayerSet)layer).layers[0];
                drag = ((LayerSet)layer).layers[1];
                label = ((LayerSet)layer).layers[2];
                if (((LayerSet)label).layers[0] == null)
                    return;
            }
            catch (Exception e)
            {
                Debug.LogWarning("Drop item layer structure does not match, review your PSD\n" + e);
                return;
            }

            if (back == null || drag == null )
            {
                Debug.LogWarning("An error ocurred when parsing Drop PSD layers");
                return;
            }

            markAsSelected(go);

            DataParser nDP = new DataParser();
            if (nDP != null)
            {
                nDP.parse((int)back.sizeX, (int)back.sizeY, layer.layerName);
                nDP.setName(back.layerName);
            }
            Image origImage = buildUImage(go, back, nDP);
            if (origImage != null)
                origImage.type = Image.Type.Simple;
            

            if (nDP != null)
                nDP.clear();
            else
                nDP = new DataParser();

            markAsSelected(go);

            drag.layerName += ":from=drop";
            GameObject itGO = buildItemInterface(drag, nDP);

            Image targetImage = null;
            if (itGO != null)
                targetImage = itGO.GetComponent<Image>();
                
            if(targetImage != null)
                targetImage.type = Image.Type.Simple;


            DropItem it = itGO.AddComponent<DropItem>();
            if(it != null)
            {
                it.sourceImage = origImage;
                it.targetImage = targetImage;
            }

            if (nDP != null)
                nDP.clear();
            else
                nDP = new DataParser();
           
            label.layerName += ":from=drop";
            buildItemInterface(label, nDP);

            if (nDP != null)
                nDP.clear();
        }

        /// <summary>
        /// Handles one layer: parses its size and name into dp, creates a child named dp.name()
        /// under the current selection and tags it with dp.tag(). Groups are dispatched on
        /// dp.token() to a widget builder, most with the centre preset [1, 1] and panels with [3,
        /// 3]; groups with an unknown token are built as plain containers through build2DPreview,
        /// and single layers become Images. Returns the created object so callers can read its
        /// components.
        /// </summary>
        private GameObject buildItemInterface(Layer layer, DataParser dp)
        {
            GameObject go = null;


            if (dp != null)
            {
                dp.parse((int)layer.sizeX, (int)layer.sizeY, layer.layerName);

                go = newChildFromSelected(dp.name(), layer);
                try
                {
                    // Unity throws when the tag is not defined in the project's tag list; the
                    // exception is logged and the object keeps its default tag.
                    go.tag = dp.tag();
                }catch(Exception e)
                {
                    Debug.Log("Unable to set the tag, have you defined it in Unity Engine?\n" + e);
                }
            }

            if (layer.isLayerSet)
            {

                string token = dp.token();

                if (token.Equals(BUTTON))
                {
                    buildUButton(go, layer, Presets.anchorPresets[1, 1], dp);
                }
                else if (token.Equals(TEXT))
                {
                    buildULabel(go, layer, dp);
                }
                else if (token.Equals(TOGGLE))
                {
                    buildUToggle(go, layer, Presets.anchorPresets[1, 1], dp);
                }
                else if (token.Equals(PANEL))
                {
                    buildUPanel(go, layer, Presets.anchorPresets[3, 3], dp);
                }
                else if (token.Equals(SCROLL))
                {
                    buildUScrollbar(go, layer, Presets.anchorPresets[1, 1], dp);
                }
                else if (token.Equals(SLIDER))
                {
                    buildUSlider(go, layer, Presets.anchorPresets[1, 1], dp);
                }
                else if (token.Equals(INPUT))
                {
                    buildUInput(go, layer, Presets.anchorPresets[1, 1], dp);
                }
                else if (token.Equals(LIST))
                {
                    buildUItemList(go, layer, Presets.anchorPresets[1, 1], dp);
                }
                else if (token.Equals(DRAG))
                {
                    buildUDragItem(go, layer, Presets.anchorPresets[1, 1], dp);
                }
                else if (token.Equals(DROP))
                {
                    buildUDropItem(go, layer, Presets.anchorPresets[1, 1], dp);
                }
                else
                    build2DPreview(((LayerSet)layer).layers, go);

            }
            else 
                buildUImage(go, layer, dp);
            

            return go;
        }


        /// <summary>
        /// Builds each layer of the array under prev, from the last element to the first,
        /// re-selecting prev before each so a builder that changes the selection does not move
        /// later siblings. In a UGUI canvas later siblings draw over earlier ones, so the first
        /// element ends up on top. One parser is reused and cleared after each layer, and true is
        /// returned once the loop ends.
        /// </summary>
        public override bool build2DPreview(Layer[] layers, GameObject prev)
        {
            Layer l = null;
            DataParser dp = new DataParser();

            for (int i = layers.Length - 1; i >= 0; i--)
            {
                markAsSelected(prev);
                l = layers[i];

                buildItemInterface(l, dp);

                if (dp != null)
                    dp.clear();
                else
                    dp = new DataParser();
            }

            return true;
        }
    }
}
