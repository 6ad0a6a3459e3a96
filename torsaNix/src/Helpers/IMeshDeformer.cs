/*
 * Contract for an operation applied to a Brume object with two time values.
 */
using Brume;

namespace torsaNix.Helpers
{
  interface IMeshDeformer
  {
    void Execute(BrumeObject o, float time, float totalTime);
  }
}
