/*
 * Holds one drawer menu entry: its numeric id, title, icon file name and a page type.
 */
using System;
using Xamarin.Forms;

namespace PriteVel
{
    public class MasterPageItem
    {
        public int id { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
        public Type TargetType { get; set; }
    }
}
