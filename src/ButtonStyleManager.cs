/*
 * Caches one button style instance per type, creating it on first request through its
 * parameterless constructor.
 */
using System;
using System.Collections.Generic;

public class ButtonStyleManager {
    static readonly Dictionary<Type, IButtonStyle> styles = new Dictionary<Type, IButtonStyle>();
    public static IButtonStyle GetStyle( Type type ) {
        if( !styles.ContainsKey( type ) ) {
            styles[type] = ( IButtonStyle )Activator.CreateInstance( type );
        }
        return styles[type];
    }
}
