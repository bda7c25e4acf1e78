using System.Collections;
using System.Collections.Generic;
using FileHelpers;

namespace Fenratro.Data
{
    /// <summary>
    /// One row of clips that replace a character's default moves: each column names the clip for
    /// one move (empty keeps the default). Enumerates (move, clip) pairs; the move names are the
    /// override slots of the actor's animator.
    /// </summary>
    [DelimitedRecord("\t")]
    public class AnimationMapping : Item, IEnumerable<(string, string)>
    {
        [FieldOrder(10)]
        [DisplayName("待機")]
        public string Await { get; set; }

        [FieldOrder(20)]
        [DisplayName("走")]
        public string Walk { get; set; }

        [FieldOrder(30)]
        [DisplayName("跑")]
        public string Run { get; set; }

        [FieldOrder(40)]
        [DisplayName("右轉")]
        public string TurnRight { get; set; }

        [FieldOrder(50)]
        [DisplayName("左轉")]
        public string TurnLeft { get; set; }

        public IEnumerator<(string, string)> GetEnumerator()
        {
            yield return ("await", Await);
            yield return ("walk", Walk);
            yield return ("run", Run);
            yield return ("turnright", TurnRight);
            yield return ("turnleft", TurnLeft);
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
