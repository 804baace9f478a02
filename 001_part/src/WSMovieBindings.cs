/*
 * Plays a movie file full screen on black, scaled to fit, and cancelled by input.
 */
using UnityEngine;



public static class WSMovieBindings{
    public static void PlayMovie( string movieFile){
        Handheld.PlayFullScreenMovie( movieFile , Color.black, 
            FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit );
    }
}
