using UnityEngine;
using UnityEngine.Serialization;

namespace DALRITRO
{
    /// <summary>
    /// There are jars with fireflies on a special stand in the game. 
    /// Player can damage them if he fails to play the rhythm game loop.
    /// There are four jars; once all of them are cracked, the next failure breaks them all.
    /// This controller incapsulates handling the state of jars system
    /// </summary>
    public class GFRE_StandController : MonoBehaviour
    {
        [FormerlySerializedAs("jarControllers")]
        [SerializeField]
        private GFRE_JarController[] _jarControllers = new GFRE_JarController[4];
        
        private int _crackedJarsNum;
        private bool _areJarsBroken;

        public void CrackNextJar()
        {
            // The first failures crack jars one at a time in array order; each failure after that
            // calls BreakAllJars.
            if(_crackedJarsNum < _jarControllers.Length)
                _jarControllers[_crackedJarsNum++].Crack();
            else
                BreakAllJars();
        }
        
        private void BreakAllJars()
        {
            // Guard so repeated failures break the jars and send the fireflies away only once.
            if (_areJarsBroken) return;
            
            for (int itJar = 0; itJar < _jarControllers.Length; itJar++)
            {
                _jarControllers[itJar].Break();
            }
            _areJarsBroken = true;

            _fireflyGenerator.LeaveScene();
        }

        [FormerlySerializedAs("fireflyGenerator")] 
        [SerializeField]
        private GFRE_FireFlyGenerator _fireflyGenerator;
    }
}
