/*
 * SimpleSQL row type for player settings, keyed by an integer Id; every column except Language and
 * the key carries a default.
 */
using SimpleSQL;
using System.ComponentModel.Design;

namespace SQL.Tablas
{
    public class PlayerOptions
    {
        public PlayerOptions() { }

        [PrimaryKey]
        public int Id { get; set; }


        [Default(true)]
        public bool DayNight { get; set;}

        [Default(false)]
        public bool MuteSound { get; set;}

        [Default(1)]
        public int CameraRotationInversion { get; set;}

        [Default(1f)]
        public float CameraRotationSpeed { get; set; }

        [Default(1f)]
        public float CameraSpeed { get; set; }

        [Default(1f)]
        public float CameraZoom { get; set;}

        
        /// <summary>
        /// Language has neither Default nor NotNull, so a row saved without setting it can hold
        /// null here.
        /// </summary>
        public string Language { get; set; }

        [Default("NORMAL")]
        public string Difficulty { get; set; }





    }
}
