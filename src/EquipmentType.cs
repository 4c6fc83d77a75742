/*
 * The device kind AdMangager is set up for in the inspector.
 */
public enum EquipmentType {
	Iphone
}
