/*
 * Rewrites the Z coordinate of every vertex in a BrumeObject's position-normal-texture vertex
 * buffer: two IMeshDeformer classes apply random or time-driven sine offsets, and NormalizeZ
 * flattens Z back to zero. Each one reads the buffer array, edits it, and passes it back through
 * SetVertexBuffer. A null buffer leaves the mesh untouched.
 */
namespace torsaNix.Helpers
{
    using System;
    using Brume;

    internal class MeshDeformerFactory  {

        public static IMeshDeformer Create() {

            // Callers of the factory always receive the sine deformer.
            return new SineZDeformer();
        
        }
    
    }

    /// <summary>
    /// Случайно смещает координату Z вершин меша
    /// </summary>
    internal class RandomZDeformer:IMeshDeformer
        {

        public void Execute(BrumeObject o, float time, float totalTime)
            {

            var verteces = (BrumeVertex_PosNormTex1[])o.Mesh.GetVertexBuffer(typeof(BrumeVertex_PosNormTex1));
            if (verteces != null)
                {

                var rnd = new Random();
                for (int i = 0; i < verteces.Length; i++) {
                 
                    // NextDouble lies in [0, 1), so each Z lands in (-0.5, 0.5]; time and
                    // totalTime are ignored.
                    verteces[i].Position.Z = 0.5F - (float)rnd.NextDouble();
                    
                
                }

                o.Mesh.SetVertexBuffer(verteces);
            }

        }


    }


    /// <summary>
    /// Деформирует меш за счет движения по синусоиде для каждой записи
    /// </summary>
    internal class SineZDeformer : IMeshDeformer {

        public void Execute(BrumeObject o, float time, float totalTime)
        {
            var verteces = (BrumeVertex_PosNormTex1[])o.Mesh.GetVertexBuffer(typeof(BrumeVertex_PosNormTex1));
            if (verteces != null)
            {

                // The amplitude k and the angle step k1 both shrink linearly as time nears
                // totalTime, which must be nonzero. When time is half of totalTime, k = 0.25 and
                // k1 = 1.5; when time equals totalTime, k is 0 and every Z becomes 0.
                float k = (1-time / totalTime) * 0.5F;
                float k1 =  (1-time / totalTime) * 3;
               
                for (int i = 0; i < verteces.Length; i++)
                {
                    verteces[i].Position.Z = (float)Math.Sin(BrumeAngle.ToRadian(i * k1)) * k;
                    
                }

                //обновление модели
                o.Mesh.SetVertexBuffer(verteces);
            }
        }
    }

    internal class MeshDeform
    {
        /// <summary>
        /// Ровняет координату Z меша в ноль
        /// </summary>
        /// <param name="o"></param>
        public static void NormalizeZ(BrumeObject o)
        {
            var verteces = (BrumeVertex_PosNormTex1[])o.Mesh.GetVertexBuffer(typeof(BrumeVertex_PosNormTex1));
            if (verteces != null)
            {
                for (int i = 0; i < verteces.Length; i++)
                {
                    verteces[i].Position.Z = 0;
                }

                o.Mesh.SetVertexBuffer(verteces);
            }
        }
    }
}
