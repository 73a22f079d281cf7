/*
 * Registers JSON exporters for Unity value types with LitJson's JsonMapper, plus an importer that
 * turns a string back into a Type. Each type is written as a JSON object of its named components,
 * so a Vector3 (1,2,3) becomes {"x":1,"y":2,"z":3}. Registration runs from the static constructor,
 * so touching the class once is enough, and the registerd flag turns any later call to Register
 * into a no-op.
 */
using System;
using UnityEngine;
using MIVEFEN.LitJson.Extensions;

// json type bindings for unity3d

namespace MIVEFEN.LitJson
{
    public static class UnityTypeBindings
    {
        /// <summary>
        /// Guards Register so the delegates are built and registered only on the first call.
        /// </summary>
        static bool registerd;

        static ExporterFunc<Type> typeExporter;
		static ImporterFunc<String, Type> typeImporter;

		/// <summary>
		/// These two are plain Actions rather than ExporterFunc so the Bounds exporter can call
		/// writeVector3 for its nested center and size; they are wrapped in lambdas when
		/// registered.
		/// </summary>
		static Action<Vector2, JsonWriter> writeVector2;
		static Action<Vector3, JsonWriter> writeVector3;

		static ExporterFunc<Vector4> vector4Exporter;
		static ExporterFunc<Quaternion> quaternionExporter;

		static ExporterFunc<Color> colorExporter;
		static ExporterFunc<Color32> color32Exporter;

		static ExporterFunc<Rect> rectExporter;
		static ExporterFunc<RectOffset> rectOffsetExporter;

        static UnityTypeBindings() {
            Register ();
        }

        public static void Register ()
        {
            if (registerd)
                return;

            registerd = true;

			// Types are written by FullName and read back with Type.GetType, which returns null
			// when it cannot resolve the name.
			typeExporter = (v, w) => { w.Write(v.FullName); };
        	typeImporter = (s) => { return Type.GetType(s); };
			writeVector2 = (v, w) => {
				w.WriteObjectStart();
				w.WriteProperty("x", v.x);
				w.WriteProperty("y", v.y);
				w.WriteObjectEnd(); };
			writeVector3 = (v, w) => {
				w.WriteObjectStart();
				w.WriteProperty("x", v.x);
				w.WriteProperty("y", v.y);
				w.WriteProperty("z", v.z);
				w.WriteObjectEnd(); };
			vector4Exporter = (v, w) => {
				w.WriteObjectStart();
				w.WriteProperty("x", v.x);
				w.WriteProperty("y", v.y);
				w.WriteProperty("z", v.z);
				w.WriteProperty("w", v.w);
				w.WriteObjectEnd(); };
			quaternionExporter = (v, w) => {
				w.WriteObjectStart();
				w.WriteProperty("x", v.x);
				w.WriteProperty("y", v.y);
				w.WriteProperty("z", v.z);
				w.WriteProperty("w", v.w);
				w.WriteObjectEnd(); };
			colorExporter = (v, w) => {
				w.WriteObjectStart();
				w.WriteProperty("r", v.r);
				w.WriteProperty("g", v.g);
				w.WriteProperty("b", v.b);
				w.WriteProperty("a", v.a);
				w.WriteObjectEnd(); };
			color32Exporter = (v, w) => {
				w.WriteObjectStart();
				// Byte channels are cast to long so the integer overload of WriteProperty is
				// chosen; opaque red, for example, writes r 255, g 0, b 0, a 255.
				w.WriteProperty("r", (long)v.r);
				w.WriteProperty("g", (long)v.g);
				w.WriteProperty("b", (long)v.b);
				w.WriteProperty("a", (long)v.a);
				w.WriteObjectEnd(); };
			rectExporter = (v, w) => {
				w.WriteObjectStart();
				w.WriteProperty("x", v.x);
				w.WriteProperty("y", v.y);
				w.WriteProperty("width", v.width);
				w.WriteProperty("height", v.height);
				w.WriteObjectEnd(); };
			rectOffsetExporter = (v, w) => {
				w.WriteObjectStart();
				w.WriteProperty("top", (long)v.top);
				w.WriteProperty("left", (long)v.left);
				w.WriteProperty("bottom", (long)v.bottom);
				w.WriteProperty("right", (long)v.right);
				w.WriteObjectEnd(); 
			};

			// Only Type gets an importer here; the other types are export-only.
			JsonMapper.RegisterExporter<Type> (typeExporter);
        	JsonMapper.RegisterImporter<String, Type> (typeImporter);
			JsonMapper.RegisterExporter<Vector2> ((v, w) => { writeVector2(v, w); });
			JsonMapper.RegisterExporter<Vector3> ((v, w) => { writeVector3(v, w); });
			JsonMapper.RegisterExporter<Vector4> (vector4Exporter);
			JsonMapper.RegisterExporter<Quaternion> (quaternionExporter);
			JsonMapper.RegisterExporter<Color> (colorExporter);
			JsonMapper.RegisterExporter<Color32> (color32Exporter);
			// Example: center (0,1,0) and size (2,2,2) produce
			// {"center":{"x":0,"y":1,"z":0},"size":{"x":2,"y":2,"z":2}}.
			JsonMapper.RegisterExporter<Bounds> ((v, w) => {
				w.WriteObjectStart();
				w.WritePropertyName("center");
				writeVector3(v.center, w);
				w.WritePropertyName("size");
				writeVector3(v.size, w);
				w.WriteObjectEnd(); 					
			});
			JsonMapper.RegisterExporter<Rect> (rectExporter);
			JsonMapper.RegisterExporter<RectOffset> (rectOffsetExporter);
        }
    }
}
