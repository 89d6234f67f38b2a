/*
 * Describes one master-menu entry: its title, icon, and page type to create.
 */
using System;
using Xamarin.Forms;

namespace CytaDex
{
    public class MasterPageItem
    {
        public string Title { get; set; }
        public string IconSource { get; set; }
        public Type TargetType { get; set; }
    }
}
