// Stand-in for Unity's LayerMask (UnityEngine): a 32-bit layer mask and the project's fixed layer table.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the project's own layers from 8 on (names the code asks for).
        static readonly string[] s_names = BuildNames();

        /// <summary>
        /// Names come from this fixed table, not from the project's settings as in Unity, so
        /// NameToLayer gives -1 for any other name and for the unnamed slots such as 3.
        /// </summary>
        static string[] BuildNames()
        {
            string[] n = new string[32];
            n[0] = "Default";
            n[1] = "TransparentFX";
            n[2] = "Ignore Raycast";
            n[4] = "Water";
            n[5] = "UI";
            n[8] = "Island";
            n[9] = "RefractInWater";
            n[10] = "OnlyReflect";
            n[11] = "OnlyRefract";
            return n;
        }

        int m_Mask;

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask m;
            m.m_Mask = intVal;
            return m;
        }

        public static int NameToLayer(string layerName)
        {
            if (layerName == null)
                return -1;
            for (int i = 0; i < s_names.Length; i++)
            {
                if (s_names[i] == layerName)
                    return i;
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            if (layerNames == null)
                return 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }
}
