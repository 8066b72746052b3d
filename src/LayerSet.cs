using System.Collections.Generic;
using Microsoft.Xna.Framework;


namespace RunnuR
{
    //draw layers in RunnuR Class draw function
    public class LayerSet //has a collection of layers
    {
        List<Layer> layers;

        public LayerSet()
        {
            layers = new List<Layer>();
        }

        public void addLayer(Layer newLayer)
        {
            layers.Add(newLayer);
        }

        //updates all layers in a set
        public void update(Vector2 delta, Hero player)
        {
            //update each individual layer
            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].update(delta, player);
            }
        }

        /// <summary>
        /// Each layer is killed before the list is cleared so its tiles can be removed.
        /// </summary>
        public void clearLayers()
        {
            for (int i = 0; i < layers.Count; i++)
            {
                layers[i].kill();
            }
            layers.Clear();
        }

       

    }
}
